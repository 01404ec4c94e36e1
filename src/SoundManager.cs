using UnityEngine;

/// <summary>
/// The scene's sounds: the background loop in music, and one source per SoundS value in sounds.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioSource music;
	public AudioSource[] sounds;

	static SoundManager instance;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// The scene's SoundManager; a destroyed one from an earlier scene counts as missing.
	/// </summary>
	public static SoundManager GetInstance () {
		if (instance == null) {
			instance = FindObjectOfType<SoundManager> ();
		}
		return instance;
	}

	public void StartMusic (SoundS s) {
		sounds[(int)s].Play ();
	}

	public void StopMusic (SoundS s) {
		sounds[(int)s].Stop ();
	}

	/// <summary>
	/// Starts the background loop unless it is already playing.
	/// </summary>
	public void CheckMusicStart () {
		if (!music.isPlaying) {
			music.Play ();
		}
	}

	/// <summary>
	/// Turns every sound source back on.
	/// </summary>
	public void CheckSoudStart () {
		foreach (AudioSource source in sounds) {
			source.enabled = true;
		}
	}
}
