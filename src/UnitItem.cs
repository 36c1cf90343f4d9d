/*
 * One unit button in the unit list. It loads its DUnit by the id set on the component. At level 0
 * it shows a lock icon and "Lock"; otherwise it shows the unit icon and level/max, for example
 * "3/10". Clicks are passed to UnitSceneController.
 */
using UnityEngine;

public class UnitItem : MonoBehaviour {

    public int id;
    private tk2dUIItem btUnit;
    public DUnit unit;
    public tk2dTextMesh txtLevelUnit;
    private tk2dSprite icon;
    public SkeletonDataAsset animateUnit;
	void Awake ()
	{

        // The sprite is taken in Awake so that it is ready before LoadLevelUnit runs from Start.
        icon = GetComponent<tk2dSprite>();

	}
	void Start () {
        btUnit = gameObject.GetComponent<tk2dUIItem>();
        btUnit.OnClick += UnitListener;
        unit = DataManager.unitManager.GetUnitById(id);
        // The unit with id 1 selects itself at start, so the scene opens with it shown.
        if(id == 1)
        {
            UnitSceneController.instance.UnitOnClickListener(this);
        }
        LoadLevelUnit();
		
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
    private void UnitListener()
    {
        MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
        UnitSceneController.instance.UnitOnClickListener(this);
    }
    public void LoadLevelUnit()
    {
		    if(unit.GetCurrentLv() == 0)
		    {
				DFunction.SetSprite(icon,"icon_lock2",gameObject);
				DFunction.SetText(txtLevelUnit,"Lock");
		    }
		    else
		    {
				DFunction.SetSprite(icon,unit.GetSpriteNameIcon(),gameObject);
				DFunction.SetText(txtLevelUnit, unit.GetCurrentLv()+"/"+unit.GetMaxLevel());
           }

    }


}
