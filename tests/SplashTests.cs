/*
 * Tests that the splash start button plays the press animation and the touch sound once, ignores
 * repeat taps while pressing, and later loads MainScene. They also test that loading the splash
 * again keeps a single MusicManager. The constructor resets the engine host and builds a
 * MusicManager prefab with named clips. It then registers scene builders that wire a fresh
 * SplashController to that prefab each time Splash loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SplashTests {
	SplashController splash;
	GameObject musicPrefab;

	public SplashTests() {
		EngineHost.Reset();
		musicPrefab = EngineHost.NewPrefab("MusicManager");
		MusicManager music = musicPrefab.AddComponent<MusicManager>();
		music.touchAudio = new AudioClip("touch");
		music.minigunAudio = new AudioClip("minigun");
		// This builder runs on every load of Splash, so the splash field always refers to the
		// newest controller.
		EngineHost.RegisterScene("Splash", () => {
			splash = new GameObject("SplashController").AddComponent<SplashController>();
			splash.buttonStart = new GameObject("ButtonStart").AddComponent<tk2dUIItem>();
			splash.objBtnAnimation = new GameObject("ButtonAnimation").AddComponent<SkeletonAnimation>();
			splash.objBackgroundAnimation = new GameObject("Background").AddComponent<SkeletonAnimation>();
			splash.musicManager = musicPrefab;
		});
		EngineHost.RegisterScene("MainScene", () => { });
	}

	[Fact]
	public void TapPlaysPressingAndItsEndLoadsMainSceneOnce() {
		Application.LoadLevel("Splash");
		// One frame lets the controller start before the button is clicked.
		EngineHost.Frame();
		splash.buttonStart.SimulateClick();
		Assert.Equal("Pressing", splash.objBtnAnimation.state.GetCurrent(0).Animation.Name);
		// Clips are identified by the names given in the constructor, so the last played effect
		// must be the touch clip.
		Assert.Equal("touch", MusicManager.instance.effectSource.playedClips.Last().name);

		// A second tap while the press animation plays does nothing: no second sound, no restart.
		var entry = splash.objBtnAnimation.state.GetCurrent(0);
		int sounds = MusicManager.instance.effectSource.playedClips.Count(c => c.name == "touch");
		splash.buttonStart.SimulateClick();
		Assert.Same(entry, splash.objBtnAnimation.state.GetCurrent(0));
		Assert.Equal(sounds, MusicManager.instance.effectSource.playedClips.Count(c => c.name == "touch"));
		Assert.Equal("Splash", Application.loadedLevelName);

		// The scene change comes from the press animation ending, so it must happen within the 5f
		// limit without another tap.
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "MainScene", 5f));
		// The music manager outlives the switch to MainScene.
		Assert.NotNull(MusicManager.instance);
	}

	[Fact]
	public void SplashAgainMakesNoSecondMusicManager() {
		Application.LoadLevel("Splash");
		EngineHost.Frame();
		MusicManager first = MusicManager.instance;
		Application.LoadLevel("Splash");
		EngineHost.Frame();
		// A second MusicManager would take over the instance in its Awake.
		Assert.Same(first, MusicManager.instance);
	}
}
