/*
 * Plays the comic story selected by the static iStory. Each frame is spawned at a position from
 * the story manager, either on a Next click or automatically after a countdown. Once frames run
 * out, the story is marked as seen in PlayerPrefs. The door then closes to MainScene for story 3,
 * or to Ingame for any other story.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryController : DoorManager {

	public tk2dUIItem btnSkip;
	public tk2dUIItem btnNext;
	public GameObject storyPart;
	public GameObject storyPart1;
	private List<Vector3> listStory;
	private List<GameObject> listFrame;
    /// <summary>
    /// Static, so it has to be set before this scene starts in order to pick the story.
    /// </summary>
    public static int iStory = 3;
	private int count;
	private int frame =1;

	// Use this for initialization
	void Start () {
        count = 3;
		// The Skip button appears only when this story has already been seen once.
		if(PlayerPrefs.GetInt("story_showed_"+iStory,0)>0){
			btnSkip.gameObject.SetActive(true);
			btnSkip.OnClick += BtnSkipClickListener;
		}
		else{
			btnSkip.gameObject.SetActive(false);
		}
        listStory = DataManager.storyManager.GetListStory(iStory);
		listFrame = new List<GameObject>();
		btnNext.OnClick += BtnNextClickListener;	
		ShowFrameStory();
        OpendDoor();
        StartCoroutine(WaitNextStory());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void ShowFrameStory()
	{
        // The auto-advance countdown restarts whenever a frame is shown.
        count = 3;       
		if(frame > listStory.Count)
		{
		    GotoInGame();
			return;
		}
		if(frame != 1)
		{
			MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		}
		 // frame counts from 1. For example, story 3 frame 2 uses the sprite "story_3_2" at the
		 // second stored position.
		 Vector3 position = listStory[frame-1];
		 GameObject storyFrame = null;

        if (iStory == 3)
        {
            storyFrame = (GameObject)Instantiate(storyPart, position, storyPart.transform.rotation);
        }
        else
        {
            storyFrame = (GameObject)Instantiate(storyPart1, position, storyPart.transform.rotation);
        }
		 storyFrame.GetComponent<tk2dSprite>().SetSprite("story_"+iStory+"_"+frame);
		listFrame.Add(storyFrame);
		frame++;
	}

	public void BtnNextClickListener()
	{
		ShowFrameStory();
	}

	public void BtnSkipClickListener()
	{
		GotoInGame();
	}

	public void HideFrame()
	{
		for(int i=0;i<listFrame.Count;i++)
		{
			listFrame[i].SetActive(false);
		}
	}

	void GotoInGame()
    {
        PlayerPrefs.SetInt("story_showed_" + iStory, 1);
        if(iStory==3)
        {
            CloseDoor("MainScene");
        }
        else
        {
            CloseDoor("Ingame");
        }
    }

	/// <summary>
	/// Ticks once a second. count falls from 3 to 0, then the next frame is shown and count goes
	/// back to 3, so frames advance every 3 seconds without clicks.
	/// </summary>
	IEnumerator WaitNextStory()
	{
        yield return new WaitForSeconds(1f);
        if(frame > listStory.Count && count <=0)
        {
            GotoInGame();
        }
        else
        {
            if(count>0)
            {
                count--;
            }
            if(count == 0)
            {
                ShowFrameStory();
            }
            StartCoroutine(WaitNextStory());
        }
	}
}
