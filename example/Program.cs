// The start: the host's part for the first scene, which Unity itself does in the real game. It builds the splash
// scene from the game's SplashController, its start button, its two Spine animations and the MusicManager prefab,
// runs frames, taps Start and runs until the game loads its next scene.
using System;
using UnityEngine;

static class Program {
	static void Main() {
		GameObject musicPrefab = EngineHost.NewPrefab("MusicManager");
		MusicManager music = musicPrefab.AddComponent<MusicManager>();
		music.touchAudio = new AudioClip("touch");
		music.minigunAudio = new AudioClip("minigun");
		music.mainSceneAudio = new AudioClip("mainScene");

		SplashController splash = null;
		EngineHost.RegisterScene("Splash", () => {
			splash = new GameObject("SplashController").AddComponent<SplashController>();
			splash.buttonStart = new GameObject("ButtonStart").AddComponent<tk2dUIItem>();
			splash.objBtnAnimation = new GameObject("ButtonAnimation").AddComponent<SkeletonAnimation>();
			splash.objBackgroundAnimation = new GameObject("Background").AddComponent<SkeletonAnimation>();
			splash.musicManager = musicPrefab;
		});
		Application.LoadLevel("Splash");
		EngineHost.Run(2f);
		Console.WriteLine("Loaded " + Application.loadedLevelName + "; button plays \"" +
			splash.objBtnAnimation.state.GetCurrent(0).Animation.Name + "\"");

		Console.WriteLine("Tap Start");
		splash.buttonStart.SimulateClick();
		Console.WriteLine("Button plays \"" + splash.objBtnAnimation.state.GetCurrent(0).Animation.Name + "\"");
		EngineHost.RunUntil(() => Application.loadedLevelName != "Splash", 10f);

		Console.WriteLine("Sounds: " + string.Join(", ", MusicManager.instance.effectSource.playedClips.ConvertAll(c => c.name)));
		Console.WriteLine(Application.loadedLevelName + " was loaded after the tap");
	}
}
