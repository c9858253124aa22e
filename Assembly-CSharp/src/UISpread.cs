using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One spread of a UI image per Reset: it grows from fromScale to toScale while its alpha goes
/// from 1 to toAlpha, then DoneAnimate is set. The owner loops it by calling Reset again.
/// </summary>
public class UISpread : MonoBehaviour {

	public Vector3 fromScale = Vector3.one;
	public Vector3 toScale = Vector3.one * 1.3f;
	public float toAlpha = 0f;
	public float duration = 0.8f;
	private float elapsed;
	private bool running;

	public bool DoneAnimate { get; private set; }

	void Update () {
		if (running) {
			elapsed = Mathf.Min (elapsed + Time.deltaTime, duration);
			SetSpread (elapsed / duration);
			if (elapsed == duration) {
				running = false;
				DoneAnimate = true;
			}
		}
	}

	void SetSpread (float t) {
		transform.localScale = Vector3.Lerp (fromScale, toScale, t);
		Graphic graphic = GetComponent<Graphic> ();
		Color c = graphic.color;
		c.a = Mathf.Lerp (1f, toAlpha, t);
		graphic.color = c;
	}

	/// <summary>
	/// Back to the first scale and full alpha, and starts a new spread.
	/// </summary>
	public void Reset () {
		SetSpread (0);
		elapsed = 0;
		DoneAnimate = false;
		running = true;
	}

	/// <summary>
	/// Stops where it is; DoneAnimate stays false until a Reset runs a spread to its end.
	/// </summary>
	public void StopAction () {
		running = false;
	}
}
