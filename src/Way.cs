/*
 * TargetWay pairs a rotation with a scale value. Way drives two tk2d sliced-sprite children,
 * "DarkWay" and "LightWay": it rotates the object about Z, stretches both sprites to one width and
 * shows or hides the light one. The children are found in Awake, so SetRotationAndScale is ready
 * once the object has awakened.
 */
using UnityEngine;

public class TargetWay
{
	public Quaternion rotation;
	public float scale;
	public TargetWay(Quaternion rotation, float scale)
	{
		this.rotation = rotation;
		this.scale = scale;
	}
}

public class Way: MonoBehaviour {	

	tk2dSlicedSprite darkWay;
	tk2dSlicedSprite lightWay;

	void Awake()
	{
		FindObj();
	}

	// Use this for initialization
	void Start () 
	{
	}	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// The null checks keep already-found sprites; if a child is missing, FindChild yields null and
	/// GetComponent throws NullReferenceException.
	/// </summary>
	void FindObj()
	{
		if (darkWay == null)
		{
			darkWay = transform.FindChild( "DarkWay" ).GetComponent<tk2dSlicedSprite>();
		}
		if (lightWay == null)
		{
			lightWay = transform.FindChild( "LightWay" ).GetComponent<tk2dSlicedSprite>();
		}
	}

	public void SetRotationAndScale(float rotation, float scaleWay, bool isVisibleLightWay)
	{	
		SetRotation(rotation);
		SetScale(scaleWay);
		VisibleLightWay(isVisibleLightWay);
	}
	
	void VisibleLightWay(bool isVisibleLightWay)
	{
		lightWay.gameObject.SetActive(isVisibleLightWay);
	}	
	void SetRotation(float rotationZ)
	{
		transform.localEulerAngles = new Vector3(0, 0, rotationZ);
	}
	void SetScale(float scaleX)
	{
		// Both sprites take the dark sprite's current height, so only the width changes.
		darkWay.dimensions = new Vector2(scaleX, darkWay.dimensions.y);
		lightWay.dimensions = new Vector2(scaleX, darkWay.dimensions.y);
	}

	public float GetRotation()
	{
		// Unity reports Euler angles normalised to 0..360, so a rotation set to -90 reads back as
		// 270.
		return transform.localEulerAngles.z;
	}
	public float GetScale()
	{
		return darkWay.dimensions.x;
	}
}
