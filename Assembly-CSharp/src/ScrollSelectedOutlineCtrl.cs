/*
 * Animates the selection outline's scale: up to 1.15 times its base scale when a scroll starts,
 * and back to the base scale when it ends. Each public call stops the other named coroutine first,
 * so a start tween and an end tween never overlap. Both tweens start from the current scale and
 * use unscaled time.
 */
using UnityEngine;

public class ScrollSelectedOutlineCtrl : MonoBehaviour
{
	private Vector3 OriginalScale = new Vector3(0.5f, 0.5f, 1f);
	private float animateDuration;

	public void AnimateOnStartScroll()
	{
		animateDuration = 0.2f;
		StopCoroutine("StartAnimateEndScroll");
		StartCoroutine("StartAnimateStartScroll");
	}

	public void AnimateOnEndScroll(float duration)
	{
		animateDuration = duration;
		StopCoroutine("StartAnimateStartScroll");
		StartCoroutine("StartAnimateEndScroll");
	}

	private System.Collections.IEnumerator StartAnimateStartScroll()
	{
		float t = 0;
		Vector3 fromScale = transform.localScale;
		Vector3 toScale = OriginalScale * 1.15f;

		while (t < animateDuration)
		{
			t += Time.unscaledDeltaTime;
			// On the last frame t can exceed animateDuration, but Vector3.Lerp clamps, so the
			// scale lands on toScale. A duration of 0 skips the loop and leaves the scale
			// unchanged.
			transform.localScale = Vector3.Lerp(fromScale, toScale, t / animateDuration);
			yield return null;
		}
	}

	private System.Collections.IEnumerator StartAnimateEndScroll()
	{
		float t = 0;
		Vector3 fromScale = transform.localScale;
		Vector3 toScale = OriginalScale;

		while (t < animateDuration)
		{
			t += Time.unscaledDeltaTime;
			transform.localScale = Vector3.Lerp(fromScale, toScale, t / animateDuration);
			yield return null;
		}
	}
}
