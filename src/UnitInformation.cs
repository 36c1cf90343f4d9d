/*
 * Shows a unit's stats in five NumeralItem bars and plays a Spine preview of the unit. Awake gives
 * each bar its maximum from the unit manager. SetInformation fills in the values and, unless an
 * upgrade is under way, calls Walk. For units other than id 5, Walk loops walking and runs a
 * 3-second countdown. The countdown then plays an attack with a per-unit effect, queues idle and
 * walks again when the attack ends. StartUpgradeAnimation plays a level-up overlay and keeps
 * canUpgrade false until the overlay finishes.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class UnitInformation : MonoBehaviour {

	public NumeralItem numeralItemA;
	public NumeralItem numeralItemS;
	public NumeralItem numeralItemHP;
	public NumeralItem numeralItemL;
	public NumeralItem numeralItemD;
	public tk2dTextMesh txtDescription;
	public tk2dTextMesh txtNameUnit;
	public GameObject effectGun;
	public GameObject bulletTM6;
	public GameObject bulletTM8;

	public SkeletonAnimation objAnimationUnit;
	public SkeletonAnimation objAnimationUpgrade;

	private SkeletonDataAsset data;
	private float sMax;
	private float lMax;
	private float dMax;
	private int currentId;
	private int iCountAttack;
	public bool canUpgrade;

	// Use this for initialization
	void Awake ()
	{
		canUpgrade = true;
		currentId = 1;
		iCountAttack = 0;
		numeralItemHP.maxNumeral = DataManager.unitManager.GetHMax();
		numeralItemA.maxNumeral  = DataManager.unitManager.GetAMax();
		numeralItemS.maxNumeral  = DataManager.unitManager.GetSMax();
		numeralItemL.maxNumeral  = DataManager.unitManager.GetLMax();
		numeralItemD.maxNumeral  = DataManager.unitManager.GetDMax();

	}
	void Start () {
	
	}
    void Update()
    {
 
    }
	public void SetInformation(DUnit unit,SkeletonDataAsset data, bool isUpgrade)
	{
		// At level 0 or max level, only the next-level value is shown. Otherwise the current value
		// is shown with the gain; for example, an attack of 20 with 25 at the next level shows
		// "20" and "+ 5".
		if(unit.GetCurrentLv() == 0 || unit.GetCurrentLv() == unit.GetMaxLevel())
		{
			numeralItemA.SetNumeral(unit.GetAtkNextLevel());
			numeralItemHP.SetNumeral(unit.GetHpNextLevel());
		}
		else
		{
			numeralItemA.SetNumeral(unit.GetAtk(),unit.GetAtkNextLevel()-unit.GetAtk());
			numeralItemHP.SetNumeral (unit.GetHp(),unit.GetHpNextLevel() - unit.GetHp());
		}
		numeralItemS.SetNumeral(unit.GetSpeed());
		numeralItemL.SetNumeral(unit.GetLeadership());
		numeralItemD.SetNumeral(unit.GetDelay());
		
		DFunction.SetText(txtDescription,unit.GetDescription());
		DFunction.SetText(txtNameUnit,unit.GetName());
		 this.data = data;
		currentId = unit.GetId();
		if(!isUpgrade)
			Walk();
	}
	void Walk()
	{
		if(data!= null)
		{
			objAnimationUnit.skeletonDataAsset = data;
			objAnimationUnit.Reset();
			objAnimationUnit.state.SetAnimation(0,"walk",true);
			// If a countdown is already running, it is only reset to 3 and no second coroutine
			// starts, so at most one countdown runs.
			if(currentId!=5 && iCountAttack <=0)
			{
				iCountAttack =3;
				StartCoroutine(WaitTimeAttack());
			}
			else if(iCountAttack >0)
			{
				iCountAttack =3;
			}
		}
	}

	/// <summary>
	/// Counts iCountAttack down once a second and attacks when it reaches 0. Unit 5 never attacks.
	/// </summary>
	IEnumerator WaitTimeAttack()
	{
		yield return new WaitForSeconds(1);
		iCountAttack--;
		if(iCountAttack == 0)
		{
			if(currentId!=5)
			{
				if(currentId == 2)
				{
					effectGun.SetActive(true);
					StartCoroutine(WaitEffectGun());
				}
				else if(currentId == 6)
				{
					StartCoroutine(WaitBulletTeammate6());
				}
				else if(currentId == 8)
				{
					StartCoroutine(WaitBulletTeammate8());
				}
                MusicManager.instance.PlayTeammateAttack(currentId);
				objAnimationUnit.state.SetAnimation(0,"attack",false);
				// Idle is queued right after the attack, so the unit is not left frozen on the
				// attack's last pose.
				objAnimationUnit.state.AddAnimation(0,"idle",true,0);
	            // When the attack entry ends, the handler detaches itself and calls Walk, which
	            // starts the next countdown.
	            objAnimationUnit.state.GetCurrent(0).End += new Spine.AnimationState.StartEndDelegate(AnimationCompleteHandler);
			}
		}
		else if(iCountAttack >0)
		{
			StartCoroutine(WaitTimeAttack());
		}
	}
	void AnimationCompleteHandler (Spine.AnimationState state, int trackIndex)
	{
		objAnimationUnit.state.GetCurrent(0).End -= new Spine.AnimationState.StartEndDelegate(AnimationCompleteHandler);
		if(currentId!=5)
		{
			Walk();
		}
	}
	IEnumerator WaitEffectGun()
	{
	    yield return new WaitForSeconds(0.1f);
		if(effectGun.gameObject.activeSelf)
		{
		    effectGun.SetActive(false);
		}
	}
	IEnumerator WaitBulletTeammate6()
	{

			float i = 0f;
			float rate = 1.0f;
			// Starts from a fixed point. i grows by about 1 per second, and each frame moves the
			// bullet left by i*150, so it speeds up and is hidden once i reaches 1.
			bulletTM6.transform.position = new Vector3(40.87f,81.74f,-2.5f);
			bulletTM6.SetActive(true);
			while (i <1)
			{
				i += Time.deltaTime * rate;
				
				if(i >=1)
				{
					bulletTM6.SetActive(false);
				}
				bulletTM6.transform.position -= new Vector3( i*150,0,0);
				yield return null;
			}

	}
	IEnumerator WaitBulletTeammate8()
	{

		
		float i = 0.0f;
		float rate = 1.0f;
		bulletTM8.transform.position = new Vector3(30f,130f,-2.5f);		
		while (i <1)
		{
			i += Time.deltaTime * rate;
			// This bullet appears only after about 0.2 seconds and then moves left by (i-0.2)*100
			// each frame.
			if(i >0.2f)
			{
				bulletTM8.SetActive(true);
				if(i >=1)
				{
					bulletTM8.SetActive(false);
				}
				bulletTM8.transform.position -= new Vector3( (i-0.2f)*100,0,0);
			}
			yield return null;
		} 
	}

	public void StartUpgradeAnimation()
	{
		// Stays false until the level-up animation ends, which lets callers hold off another
		// upgrade.
		canUpgrade = false;
		objAnimationUpgrade.gameObject.SetActive(true);
		objAnimationUpgrade.state.SetAnimation(0,"teammate_levelup",false);
		objAnimationUpgrade.state.GetCurrent(0).End += new Spine.AnimationState.StartEndDelegate(AnimationEndHandler);
	}
	
	void AnimationEndHandler (Spine.AnimationState state, int trackIndex)
	{
		objAnimationUpgrade.state.GetCurrent(0).End -= new Spine.AnimationState.StartEndDelegate(AnimationEndHandler);
		objAnimationUpgrade.gameObject.SetActive(false);
		canUpgrade = true;
	}

}
