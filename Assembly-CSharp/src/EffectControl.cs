using UnityEngine;
using System.Collections;
using Actions;

/// <summary>
/// UI effects for the classic menu. The Now forms act at once; the others are coroutines for the
/// caller to start, in scaled time. Fades work on the CanvasRenderer alpha, as FadeUI does.
/// </summary>
public class EffectControl {

	public static void FadeOutCanvasNow (GameObject obj) {
		foreach (CanvasRenderer r in obj.GetComponentsInChildren<CanvasRenderer> (true))
			r.SetAlpha (0);
	}

	public static void ScaleCanvasNow (GameObject obj, float scale) {
		obj.transform.localScale = Vector3.one * scale;
	}

	public static void MoveAnchorNow (GameObject obj, Vector2 toPos) {
		obj.GetComponent<RectTransform> ().anchoredPosition = toPos;
	}

	public static IEnumerator FadeInCanvas (GameObject obj, float duration) {
		return Run.RunAction (new FadeUI (obj.transform, duration, true));
	}

	public static IEnumerator ScaleInCanvas (GameObject obj, float duration) {
		return Run.RunAction (new ScaleTo (obj.transform, Vector3.one, duration));
	}

	public static IEnumerator ScaleOutCanvas (GameObject obj, float duration) {
		return Run.RunAction (new ScaleTo (obj.transform, Vector3.zero, duration));
	}

	/// <summary>
	/// Eases from the anchored position at the start to toPos and ends exactly on it.
	/// </summary>
	public static IEnumerator MoveAnchor (GameObject obj, Vector2 toPos, float duration) {
		RectTransform rect = obj.GetComponent<RectTransform> ();
		Vector2 fromPos = rect.anchoredPosition;
		for (float t = 0; t < duration; t += Time.deltaTime) {
			rect.anchoredPosition = Vector2.Lerp (fromPos, toPos, GameUtil.QuartEaseInOut (t / duration));
			yield return null;
		}
		rect.anchoredPosition = toPos;
	}
}
