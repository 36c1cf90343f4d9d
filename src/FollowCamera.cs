/*
 * Each frame in the Play state, eases the camera horizontally toward the target plus offset,
 * keeping its x within xStart to xStart + width. It then shifts every object tagged "Layer" by a
 * share of the camera's x movement to make parallax. bufPos holds the camera position from the
 * previous Play frame for that difference.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
	
	public Transform target;
	private float dampTime = 0.15f;
	private Vector3 velocity = Vector3.zero;
	public float xStart;
	public float width;
	public float offset;
	
	private GameObject[] arrLayer;
	
	public Vector3 bufPos;
	
	// Use this for initialization
	void Start(){
		bufPos = camera.transform.position;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(GameController.instance.state == GameController.State.Play)
		{
			if (target)
			{
				Vector3 point = camera.WorldToViewportPoint(target.position);
	            // delta.x is the gap between the shifted target and the screen's horizontal
	            // centre, measured at the target's own viewport height and depth.
	            Vector3 delta = target.position + new Vector3(offset,0,0) - camera.ViewportToWorldPoint(new Vector3(0.5f, point.y, point.z));
	            Vector3 destination = transform.position + delta;
				
				if(destination.x < xStart){
					destination = new Vector3(xStart,destination.y,camera.transform.position.z);
				}else if(destination.x > xStart + width){
					destination = new Vector3(xStart + width,destination.y,camera.transform.position.z);
				}
				
				transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
			}
			
			FindObj();
			if(arrLayer != null){
				foreach(GameObject obj in arrLayer){			
					// A layer's name without "Layer" must parse as a number. For "Layer4" the
					// divisor is 6, so a 12-unit camera move shifts the layer 2 units the same
					// way.
					float indexLayer = float.Parse(obj.name.Replace("Layer",string.Empty));
					float parallaxDivisor = 10 - indexLayer;
					if(camera.transform.position.x > bufPos.x){
						obj.transform.position += new Vector3((camera.transform.position.x - bufPos.x)/parallaxDivisor,0,0);
					}
					if(camera.transform.position.x < bufPos.x){
						obj.transform.position -= new Vector3((bufPos.x - camera.transform.position.x)/parallaxDivisor,0,0);
					}
				}	
			}
			bufPos = camera.transform.position;
		}
	}
	
	void FindObj(){
		if(arrLayer == null){
			// The tag search runs only while arrLayer is null, so layers created after the first
			// Play frame are not picked up.
			arrLayer = GameObject.FindGameObjectsWithTag("Layer");
		}
	}
	
	float GetNumberVision(int num){
		float numberVision = 0f;
		switch(num){
		case 3:
			numberVision = 4f;
			break;
		case 4:
			numberVision = 2f;
			break;
		case 5:
			numberVision = 1.5f;
			break;
		case 6:
			numberVision = 1f;
			break;
		}
		return numberVision;
	}
}
