using UnityEngine;

/// <summary>
/// Plays the sound effects: Awake gives this object one AudioSource per TypeAudio, with the clip
/// of the same index in clips.
/// </summary>
public class MainAudio : MonoBehaviour {

	public AudioClip[] clips;
	public bool isMute;
	private AudioSource[] sources;

	static private MainAudio main;

	void Awake () {
		main = this;
		sources = new AudioSource[System.Enum.GetValues (typeof(TypeAudio)).Length];
		for (int i = 0; i < sources.Length; i++) {
			sources [i] = gameObject.AddComponent<AudioSource> ();
			if (clips != null && i < clips.Length)
				sources [i].clip = clips [i];
		}
	}

	static public MainAudio Main{
		get {
			return main;
		}
	}

	/// <summary>
	/// Muting skips the play; GameSound also skips it while sound effects are off.
	/// </summary>
	public void PlaySound (TypeAudio type) {
		if (!isMute)
			GameSound.PlaySoundEffect (sources [(int)type]);
	}

	public void StopSound (TypeAudio type) {
		GameSound.StopAudio (sources [(int)type]);
	}

	public bool IsPlayingSound (TypeAudio type) {
		return sources [(int)type].isPlaying;
	}

	public void MuteSound (bool mute) {
		isMute = mute;
	}
}
