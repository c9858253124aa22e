using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Covers the screen with fadeImage, a full-screen image kept disabled while unused. Counts
/// unscaled time, so a fade started from the pause panel finishes while Time.timeScale is 0.
/// </summary>
public class FaderControl : MonoBehaviour {

	public Image fadeImage;
	public float duration = 0.3f;

	/// <summary>
	/// Fades the colour in, calls then while the screen is covered, and fades it out again.
	/// </summary>
	public void Fade (Color color, GameUtil.Callback0 then) {
		StartCoroutine (StartFade (color, then));
	}

	IEnumerator StartFade (Color color, GameUtil.Callback0 then) {
		fadeImage.enabled = true;
		yield return FadeTo (color, 0, 1);
		then ();
		yield return FadeTo (color, 1, 0);
		fadeImage.enabled = false;
	}

	IEnumerator FadeTo (Color color, float fromAlpha, float toAlpha) {
		for (float t = 0; t < duration; t += Time.unscaledDeltaTime) {
			color.a = Mathf.Lerp (fromAlpha, toAlpha, t / duration);
			fadeImage.color = color;
			yield return null;
		}
		color.a = toAlpha;
		fadeImage.color = color;
	}
}
