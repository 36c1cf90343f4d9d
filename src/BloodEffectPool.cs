/*
 * Keeps a fixed set of BloodEffect particles made once at Start and drives two splash sprites that
 * grow each frame until their x scale reaches 1.5 and then hide. Emit(int,float,bool) restarts any
 * hidden splash sprite at scale 0.2 and launches particles with random velocities from whatever
 * GetAvaiable returns. GetAvaiable hands out the first particle whose state is CanUse, or null.
 * Start must run before Emit, GetAvaiable or DestroyPool, since bloods is null until then.
 */
using UnityEngine;

public class BloodEffectPool : MonoBehaviour {

	public GameObject prefabBlood;
	private int amount =15;
	public BloodEffect[] bloods;
	public tk2dSprite bloodSprite;
	public tk2dSprite bloodSprite_2;

	// Use this for initialization
	void Start () {

		// The array is sized by the private field amount (15), not by Emit's parameter of the same
		// name.
		bloods = new BloodEffect[amount];
		
		for(int i = 0; i < amount; i++)
		{
			GameObject go = Instantiate(prefabBlood,transform.position,transform.rotation) as GameObject;
			go.SetActive(false);
			bloods[i] = go.GetComponent<BloodEffect>();
			bloods[i].state = BloodEffect.State.CanUse;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(bloodSprite.gameObject.activeSelf)
		{
			if(bloodSprite.transform.localScale.x < 1.5f)
			{
				// At 4.5 per second, growing from 0.2 to 1.5 takes about 1.3 / 4.5 ≈ 0.29 s.
				bloodSprite.transform.localScale += new Vector3(4.5f,4.5f,4.5f) * Time.deltaTime;
			}
			else{
				bloodSprite.gameObject.SetActive(false);
			}
		}

		// bloodSprite_2 may be left unassigned, so it is null-checked here and in both Emit
		// overloads; bloodSprite must be assigned.
		if(bloodSprite_2!=null && bloodSprite_2.gameObject.activeSelf)
		{
			if(bloodSprite_2.transform.localScale.x < 1.5f)
			{
				// At 3 per second the second splash takes about 0.43 s to reach 1.5.
				bloodSprite_2.transform.localScale += new Vector3(3,3,3) * Time.deltaTime;
			}
			else{
				bloodSprite_2.gameObject.SetActive(false);
			}
		}
	}

	public void Emit(int amount,float yPosEnd,bool isLeft){

		if(!bloodSprite.gameObject.activeSelf)
		{
			// Random.Range with ints excludes the upper bound, so the suffix is 0 or 1.
			bloodSprite.SetSprite("blood_effect_"+Random.Range(0,2));
			bloodSprite.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
			bloodSprite.gameObject.SetActive(true);
		}

		if(bloodSprite_2!=null && !bloodSprite_2.gameObject.activeSelf)
		{
			bloodSprite_2.SetSprite("blood_effect_"+Random.Range(0,2));
			bloodSprite_2.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
			bloodSprite_2.gameObject.SetActive(true);
		}

		for(int i =0; i < amount; i++)
		{
			BloodEffect be = GetAvaiable();
			if(be!=null)
			{
				// Horizontal speed is -250 to -81 for the left side, or 80 to 249 otherwise;
				// vertical speed is 200 to 399.
				int moveX = isLeft ? Random.Range(-250,-80) : Random.Range(80,250);

				be.Init(transform.position,new Vector3(moveX,Random.Range(200,400),0),yPosEnd);
			}


		}
	}

	public void Emit(Vector3 positionHit){
		

		// The hit position is not read; this overload only hides both splash sprites.
		bloodSprite.gameObject.SetActive(false);
		
		if(bloodSprite_2!=null)
		{
			bloodSprite_2.gameObject.SetActive(false);
		}
		
	}

	public BloodEffect GetAvaiable(){
		for(int i =0; i<bloods.Length;i++)
		{
			if(bloods[i].state == BloodEffect.State.CanUse)
			{
				return bloods[i];
			}
		}
		// Null when no particle is free; Emit then skips that pass.
		return null;
	}

	public void DestroyPool(){
		for(int i = 0; i<bloods.Length;i++)
		{
			bloods[i].Destroy();
			
		}
	}

}
