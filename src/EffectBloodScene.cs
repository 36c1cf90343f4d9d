/*
 * Fades every sprite in the array from alpha 0 up and back down once per Show call. The alpha
 * changes by 0.1 each frame, so the length of the fade depends on the frame rate.
 */
using UnityEngine;

public class EffectBloodScene : MonoBehaviour {

	public tk2dSprite[] sprites;
	private bool isStart = false;
	private bool isUp = true;

	// Use this for initialization
	void Start () {
		
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(isStart)
		{
			if(isUp)
			{
				// Only sprites[0] is tested, so all sprites should start at the same alpha. From 0
				// it rises in steps of 0.1 for about seven or eight frames.
				if(sprites[0].color.a < 0.7f)
				{
					foreach(tk2dSprite sprite in sprites)
					{
						sprite.color = new Color(1,1,1,sprite.color.a + 0.1f);
					}
				}else{
					isUp = false;
				}
			}else{
				if(sprites[0].color.a > 0)
				{
					foreach(tk2dSprite sprite in sprites)
					{
						sprite.color = new Color(1,1,1,sprite.color.a - 0.1f);
					}
				}else{
					isUp = true;
					isStart = false;
				}

			}
		}
	
	}

	public void Show(){
		// A Show call during a running fade is ignored.
		if(!isStart)
		{
			isStart = true;

			foreach(tk2dSprite sprite in sprites)
			{
				sprite.color = new Color(1,1,1,0);
			}
		}

	}


}
