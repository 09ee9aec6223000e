/*
 * Plays one-shot effects on two sources kept apart from the music, and lowers or restores the
 * music's volume; Instance is set in Awake, and each play loads its clip by name through
 * Resources.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioSource MusicSource;
	public AudioSource SFXSource;
	public AudioSource CarSFXSource;
	public float MusicVolume = 1.0f;
	public float FadedMusicVolume = 0.2f;

	private static SoundManager _Instance;

	public static SoundManager Instance() {
		return _Instance;
	}

	// Awake, since GameController.Start needs the instance before the other Starts may have run.
	void Awake () {
		_Instance = this;
	}

	public void PlaySFX(string name)
	{
		SFXSource.PlayOneShot (Resources.Load<AudioClip> (name));
	}

	public void PlayCarSFX(string name)
	{
		CarSFXSource.PlayOneShot (Resources.Load<AudioClip> (name));
	}

	public void FadeMusic()
	{
		MusicSource.volume = FadedMusicVolume;
	}

	public void NormalizeMusic()
	{
		MusicSource.volume = MusicVolume;
	}
}
