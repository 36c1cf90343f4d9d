/*
 * Splash screen. It makes sure a MusicManager exists, loops the start button and background Spine
 * animations, and plays a sound on each background animation event. The first click plays the
 * button's press animation; when that ends, the sound handler is detached and the door closes
 * toward MainScene.
 */
using UnityEngine;
using Spine;

public class SplashController : DoorManager
{
	public tk2dUIItem buttonStart;
	public SkeletonAnimation objBtnAnimation;
    public SkeletonAnimation objBackgroundAnimation;
	private bool isClicked = false;
	public GameObject musicManager;

    void Awake()
    {
        // A MusicManager is created only when none exists yet, so coming back to this scene does
        // not add a second one.
        if(FindObjectOfType<MusicManager>()==null)
            Instantiate(musicManager, musicManager.transform.position, musicManager.transform.rotation);
    }


	void Start ()
	{
		buttonStart.OnClick += ButtonListener;
		objBtnAnimation.state.SetAnimation(0,"Waiting",true);
		objBackgroundAnimation.state.SetAnimation(0,"animation",true);
        objBackgroundAnimation.state.GetCurrent(0).Event += new Spine.AnimationState.EventDelegate(PlaySoundHandler);
	}
	void Update () {
	
	}

    void PlaySoundHandler(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        MusicManager.instance.PlayAudio(MusicManager.instance.minigunAudio);        
    }

    void ButtonListener ()
	{
		// Later clicks are ignored, so the press animation and its End handler are set up only
		// once.
		if(isClicked) return;
        MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		isClicked = true;
		objBtnAnimation.state.SetAnimation(0,"Pressing",false);
		objBtnAnimation.state.GetCurrent(0).End += new Spine.AnimationState.StartEndDelegate(AnimationEndHandler);
	}

	void AnimationEndHandler (Spine.AnimationState state, int trackIndex)
	{
        // A fresh delegate still removes the earlier one, because C# delegates compare equal by
        // target and method.
        objBackgroundAnimation.state.GetCurrent(0).Event -= new Spine.AnimationState.EventDelegate(PlaySoundHandler);
	    CloseDoor("MainScene");
	}
}
