using UnityEngine;

/// <summary>
/// Creates amount inactive FakePhysicObj clones at Start (15 unless set otherwise) and hands out
/// the first one in CanUse state. Launching an object moves it out of CanUse, so repeated
/// GetAvaiable calls in one loop return different objects. The multi-object emits stop at the first
/// failed fetch.
/// </summary>
public class FakePhysicObjPool : MonoBehaviour {

	public GameObject prefabBullet;
	public int amount =15;

	public FakePhysicObj[] objs;

	// Use this for initialization
	void Start () {
		
		objs = new FakePhysicObj[amount];
		
		for(int i = 0; i < amount; i++)
		{
			GameObject go = Instantiate(prefabBullet,transform.position,transform.rotation) as GameObject;
			go.SetActive(false);
			objs[i] = go.GetComponent<FakePhysicObj>();
			objs[i].state = FakePhysicObj.State.CanUse;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Emit(bool isNormalBullet,float yPlatform){
		
		FakePhysicObj fo = GetAvaiable();
		
		if(fo!=null)
		{
			// The single emit launches from the pool's own position.
			fo.Emit(transform.position,isNormalBullet,yPlatform);
		}

	}

	public void EmitCar(Vector3 originalPos,float yPlatform,int amount){
		for(int i =0; i < amount; i++)
		{
			FakePhysicObj fo = GetAvaiable();
			
			if(fo!=null)
			{
				fo.EmitCar(originalPos,yPlatform);
			}
			else{
				break;
			}
			
			
		}
	}

	public void EmitBarrier(Vector3 originalPos,float yPlatform,int amount){
		for(int i =0; i < amount; i++)
		{
			FakePhysicObj fo = GetAvaiable();
			
			if(fo!=null)
			{
				fo.EmitBarrier(originalPos,yPlatform);
			}
			else{
				break;
			}
		}
	}
	
	public void Emit(Vector3 originalPos,float yPlatform,int amount){
		for(int i =0; i < amount; i++)
		{
			FakePhysicObj fo = GetAvaiable();
			
			if(fo!=null)
			{
				fo.Emit(originalPos,yPlatform);
			}
			else{
				break;
			}
			
			
		}
	}

	public void EmitBoss(Vector3 originalPos,float yPlatform,int amount){
		// Passes i+1, so each boss piece sprite 1 to 14 is used once while enough objects are
		// free.
		for(int i =0; i < 14; i++)
		{
			FakePhysicObj fo = GetAvaiable();
			
			if(fo!=null)
			{
				fo.EmitBoss(originalPos,yPlatform,i+1);
			}
			else{
				break;
			}
			
			
		}
	}
	
	public FakePhysicObj GetAvaiable(){
		for(int i =0; i<objs.Length;i++)
		{
			if(objs[i].state == FakePhysicObj.State.CanUse)
			{
				return objs[i];
			}
		}
		// Null when every object is in flight or waiting in Die.
		return null;
	}

}
