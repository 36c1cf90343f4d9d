using UnityEngine;

/// <summary>
/// Plays the music and every sound effect of the game. The splash scene makes it once from a
/// prefab and it is kept across scenes, so the music goes on between scenes.
/// </summary>
public class MusicManager : MonoBehaviour {

	static MusicManager _instance;
	public static MusicManager instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType<MusicManager>();
			}
			return _instance;
		}
	}

	// Made in Awake: one looping source for the music, one for the effects.
	[HideInInspector]
	public AudioSource musicSource;
	[HideInInspector]
	public AudioSource effectSource;

	//Music
	public AudioClip mainSceneAudio;
	public AudioClip ingameAudio;

	//UI
	public AudioClip touchAudio;
	public AudioClip buyAudio;
	public AudioClip coinIncreAudio;
	public AudioClip starAudio;
	public AudioClip minigunAudio;

	//Battle
	public AudioClip defeatAudio;
	public AudioClip victoryAudio;
	public AudioClip missionSuccesAudio;
	public AudioClip levelUpAudio;
	public AudioClip warningAudio;
	public AudioClip bossAppearAudio;
	public AudioClip endHauntAudio;
	public AudioClip escortMoveAudio;
	public AudioClip explosionAudio;
	public AudioClip freezeAudio;

	//Power-up
	public AudioClip grenadeAudio;
	public AudioClip healPowerupAudio;
	public AudioClip inputBoomAudio;

	public AudioClip[] zombieDieAudios;
	public AudioClip[] zombieAttackAudios;
	// Indexed by id - 1: the zombie id for the gun shots, the unit id for the teammates.
	public AudioClip[] zombieGunAttackAudios;
	public AudioClip[] teammateAttackAudios;

	void Awake(){
		_instance = this;
		DontDestroyOnLoad(gameObject);
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		effectSource = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// The clip already playing goes on without restarting, so scenes that share a music keep it
	/// seamless.
	/// </summary>
	public void PlayMusic(AudioClip clip){
		if(musicSource.clip == clip && musicSource.isPlaying){
			return;
		}
		musicSource.clip = clip;
		musicSource.Play();
	}

	public void PlayAudio(AudioClip clip){
		effectSource.PlayOneShot(clip);
	}

	public void PlayRandomZombieDie(){
		PlayAudio(zombieDieAudios[Random.Range(0, zombieDieAudios.Length)]);
	}

	public void PlayRandomZombieAttack(){
		PlayAudio(zombieAttackAudios[Random.Range(0, zombieAttackAudios.Length)]);
	}

	public void PlayZombieGunAttack(int id){
		PlayAudio(zombieGunAttackAudios[id - 1]);
	}

	public void PlayTeammateAttack(int id){
		PlayAudio(teammateAttackAudios[id - 1]);
	}
}
