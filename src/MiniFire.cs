using UnityEngine;

/// <summary>
/// A fire blob shot by the flame weapon. After StartMove it slides right 8 units and grows 0.07 per
/// frame up to scale 1.5. Past a third of its distance it also rises with growing speed, and it
/// destroys itself at the target x. Its trigger damages zombies and haunts that are not dead or
/// destroyed.
/// </summary>
public class MiniFire : MonoBehaviour {

	private float distance;
	private float targetPositionX;
	private float positionUpY;
	private bool isMove;

	float speedUpY;

	int dmg;
	int idGun;

	// Use this for initialization
	void Start () {

		idGun = 13;
		// Damage is read once, from weapon 13.
		dmg = DataManager.weaponManager.GetWeaponById(idGun).GetDamage();
		
	}
	
	// Update is called once per frame
	void Update () {
		Scale();
		Move();
	}

	void Scale(){
		if(isMove)
		{
			if(this.transform.localScale.x < 1.5f)
			{
				this.transform.localScale += new Vector3(0.07f,0.07f,0f);
			}
		}
	}

	void Move(){

		if(isMove)
		{

			if(this.transform.position.x < targetPositionX)
			{
				this.transform.position += new Vector3(8f,0f,0);
			}else{
				// Reaching the target x ends the blob, even if it was still rising.
				Destroy(this.gameObject);
			}	

			if(this.transform.position.x > positionUpY)
			{
				this.transform.position += new Vector3(0f,speedUpY * 0.5f,0);
				// The rise per frame is speedUpY × 0.5, with speedUpY gaining 0.3 a frame: 0.05,
				// 0.2, 0.35, and so on.
				speedUpY = speedUpY + 0.3f;
			}			

			
		}
	}

	public void StartMove(int distance){
		targetPositionX = this.transform.position.x + distance;
		// Holds the x past which rising starts. Integer division: with distance 200, rising begins
		// 66 units from the start.
		positionUpY = this.transform.position.x + distance/3;
		speedUpY = 0.1f;
		isMove = true;
	}

	void OnTriggerEnter(Collider other){
		// The tag is tested first, so GetComponent runs only on tagged colliders.
		if(other.tag.Equals("Zombie")  && other.gameObject.GetComponent<CharState>().state != CharState.State.Die){
			other.gameObject.GetComponent<CharState>().AttackedByFireGun(new int[]{dmg,idGun});
		}
		else if(other.tag.Equals("Haunt") && other.gameObject.GetComponent<Haunt>().state != Haunt.State.Destroyed)
		{
			other.gameObject.GetComponent<Haunt>().AttackedBySpecialGun(new int[]{dmg,-2});
		}
	}
}
