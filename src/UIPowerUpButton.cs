/*
 * Runs one of the two power-up buttons, choosing slot 1 or 2 from the character data at Start.
 * isCanUse is shared by the click handler, the cooldown coroutine and Update. Update keeps the
 * mask shown whenever the button cannot be used or the stock is empty. A click spends one unit,
 * starts the cooldown sweep if any stock remains, and triggers the effect chosen by power-up id.
 */
using UnityEngine;
using System.Collections;

public class UIPowerUpButton : MonoBehaviour {


	public int slot;
	public tk2dSprite icon;
	public GameObject iconAmount;
	public tk2dTextMesh textAmount;

	public DPowerUp data;
	private bool isCanUse;
	public GameObject mask;

	public tk2dUIItem uiItem;

	public MainCharacter character;

	public GameObject prefabFooterBomb;
	public PURainController rocketController;
	public GameObject puIcePrefab;

	// Use this for initialization
	void Start ()
	{
		// Any slot value other than 1 takes power-up 2.
		if (slot == 1)
		{
			data = DataManager.character.GetPowerUp1();
		}
		else
		{
			data = DataManager.character.GetPowerUp2();
		}

		if (data != null)
		{
			iconAmount.SetActive(true);
			icon.SetSprite(data.GetIconSpriteName());
			Common.UpdateText(textAmount, data.GetInStock().ToString());
			uiItem.OnClick += UIItemListener;
			isCanUse = true;
		}
		else
		{
			iconAmount.SetActive(false);
			isCanUse = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// When data is null, isCanUse is false, so the short-circuit never reads data.
		if (isCanUse && data.GetInStock() > 0)
		{
			mask.SetActive(false);
		}
		else
		{
			mask.SetActive(true);
		}
	}

	public void UIItemListener()
	{
		if (GameController.instance.state == GameController.State.Play && isCanUse && data != null && data.GetInStock() > 0)
		{
			// Blocks further clicks until WaitToUse finishes. When the last unit is spent, no
			// cooldown starts, so the button stays disabled and fully masked.
			isCanUse = false;
			data.Minus();
			Common.UpdateText(textAmount, data.GetInStock().ToString());
			if (data.GetInStock() > 0)
			{
				StartCoroutine(WaitToUse());
			}
			else
			{
				mask.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1, 1);
				mask.SetActive(true);
			}

			switch(data.GetId())
			{
			case 1:	//Rocket
				MusicManager.instance.PlayAudio(MusicManager.instance.grenadeAudio);
				character.PushGrenades();
				break;
			case 2:	//Heal Soul
				MusicManager.instance.PlayAudio(MusicManager.instance.healPowerupAudio);
				character.ReviveFullLeadership();
				break;
			case 3:	//Heal Revive
				MusicManager.instance.PlayAudio(MusicManager.instance.healPowerupAudio);
				character.ReviveFullEnergy();
				break;
			case 4:	//Footer Bomb
				MusicManager.instance.PlayAudio(MusicManager.instance.inputBoomAudio);
				Instantiate(prefabFooterBomb, character.transform.position + new Vector3(100, 10, 0), prefabFooterBomb.transform.rotation);
				break;
			case 5:	//Heal Charactor
				MusicManager.instance.PlayAudio(MusicManager.instance.healPowerupAudio);
				// Casts a line of GetDistance length, starting half that distance behind the
				// character and running along this button's right axis, and restores HP on every
				// collider tagged Teammate.
				foreach(RaycastHit colliderTarget in Physics.RaycastAll(character.gameObject.transform.position - new Vector3(DataManager.powerupManager.GetPowerUpById(5).GetDistance()/2, 0, 0), transform.right, DataManager.powerupManager.GetPowerUpById(5).GetDistance()))
				{
					if(colliderTarget.collider.tag.Equals("Teammate"))
					{
						colliderTarget.collider.gameObject.GetComponent<CharState>().RestoreHP50();
					}
				}
				break;
			case 6:	//rain meteorite
				MusicManager.instance.PlayAudio(MusicManager.instance.healPowerupAudio);
				rocketController.CallRain(character.transform.position.x);
				break;
			case 7:	//call ice
				MusicManager.instance.PlayAudio(MusicManager.instance.healPowerupAudio);
				Instantiate(puIcePrefab, Camera.main.transform.position + new Vector3(-700, 60, 10), puIcePrefab.transform.rotation);
				break;
			case 8:	//full hp
				MusicManager.instance.PlayAudio(MusicManager.instance.healPowerupAudio);
				character.ReviveFullHP();
				break;
			case 9:	//immortal
				MusicManager.instance.PlayAudio(MusicManager.instance.healPowerupAudio);
				character.Immortal();
				break;
			}
		}
	}

	IEnumerator WaitToUse()
	{
		float i = 0.0f;
		// With a delay of 2, i grows by 0.5 per second of scaled time, so the mask height falls
		// from 1 to 0 over 2 seconds and freezes while timeScale is 0.
		float rate = 1.0f / data.GetDelay();
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			mask.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1, 1 - i);
			yield return null;
		}
		isCanUse = true;
	}
}
