/*
 * Gates playback of caller-supplied AudioSources on two switches, one for sound effects and one
 * for music, and keeps both in PlayerPrefs. Initialize must run first, since both switches are
 * false until it loads them. Pause, resume and stop ignore the switches.
 */
using UnityEngine;

public class GameSound {

	private static bool soundEffectEnabled;
	private static bool backgroundMusicEnabled;

	public static void Initialize()
	{
		// A missing key defaults to 1, so both switches start on. The setters store -1 for off,
		// which the greater-than-zero test reads as false.
		soundEffectEnabled = PlayerPrefs.GetInt ("Audio-Sfx-Enabled", 1) > 0;
		backgroundMusicEnabled = PlayerPrefs.GetInt ("Audio-Background-Enabled", 1) > 0;
	}

	public static bool SoundEffectEnabled
	{
		get{
			return soundEffectEnabled;
		}

		set{
			soundEffectEnabled = value;
			PlayerPrefs.SetInt ("Audio-Sfx-Enabled", value ? 1 : -1);
		}
	}

	public static bool BackgroundMusicEnabled
	{
		get{
			return backgroundMusicEnabled;
		}

		set{
			backgroundMusicEnabled = value;
			PlayerPrefs.SetInt ("Audio-Background-Enabled", value ? 1 : -1);
		}
	}

	public static void PlaySoundEffect( AudioSource audio )
	{
		if (soundEffectEnabled) {
			audio.Play ();
		}
	}

	public static void PlayBackgroundMusic( AudioSource audio)
	{
		if (backgroundMusicEnabled) {
			audio.Play ();
		}
	}

	public static void PauseAudio(AudioSource audio)
	{
		audio.Pause ();
	}

	public static void ResumeAudio(AudioSource audio)
	{
		audio.UnPause ();
	}

	public static void StopAudio(AudioSource audio)
	{
		audio.Stop ();
	}

}
