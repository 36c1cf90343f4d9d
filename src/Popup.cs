/*
 * Slides a panel between its resting position and a given point with iTween. It also shows or
 * hides a ScreenPopup and sets a static isShowingPopup flag that every popup shares. ShowPopup
 * moves the panel in. The close button plays a touch sound, has MainSceneController count finished
 * quests when one exists, and slides the panel back.
 */
using UnityEngine;
using System.Collections;

public class Popup : MonoBehaviour
{
    public tk2dUIItem btClose;
	
    private MainSceneController controller;
    private Vector3 startPosition;
    public static bool isShowingPopup;
    public string easetype;
    public ScreenPopup screen;
    /// <summary>
    /// iTween speed rather than duration. The two-argument ShowPopup overrides it, and the new
    /// value stays for later moves.
    /// </summary>
    private float speed = 1200;


    void Start()
    {
        // The resting position is captured here, so the panel must already sit at its hidden spot
        // when Start or Init runs.
        startPosition = gameObject.transform.position;
        isShowingPopup = false;
        btClose.OnClick += BtCloseListener;
    }
    /// <summary>
    /// Repeats Start's setup for subclasses such as PopupQuest, whose own Start hides this one.
    /// </summary>
    public void Init()
    {
        startPosition = gameObject.transform.position;
        isShowingPopup = false;
        btClose.OnClick += BtCloseListener;
    }
    void Update()
    {
    }

    public void ShowPopup(Vector3 position)
    {
        isShowingPopup = true;
        screen.ShowScreen();
        // Only x and y come from the target; the panel keeps its own depth.
        Move(new Vector3(position.x, position.y, transform.position.z), easetype);

    }
    public void ShowPopup(Vector3 position,float speed)
    {
        this.speed = speed;
        isShowingPopup = true;
        screen.ShowScreen();
        Move(new Vector3(position.x, position.y, transform.position.z), easetype);

    }
    void HidePopup()
    {
        if (MainSceneController.instance != null)
        {
            MainSceneController.instance.CountDoneQuest();
        }
        isShowingPopup = false;
        screen.HideScreen();
        Move(startPosition, easetype);
    }

    public virtual void BtCloseListener()
    {
        MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
        HidePopup();
    }
    void Move(Vector3 position,string type)
    {
        Hashtable tweenParams = new Hashtable();
        tweenParams.Add("position", position);
        tweenParams.Add("speed", speed);
        tweenParams.Add("easetype", easetype);
        iTween.MoveTo(gameObject, tweenParams);
    }
}
