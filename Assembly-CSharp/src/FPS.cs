/*
 * Shows on its Text the lowest and highest per-frame rates over each window of about one second,
 * using unscaled time so the game's time scale does not change them.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FPS : MonoBehaviour
{
	private Text text;
	private float tCounter;
	private float minFps;
	private float maxFps;
	// Use this for initialization
	void Start ()
	{
		text = GetComponent<Text> ();
	}

	void LateUpdate()
	{
		float fps = 1 / Time.unscaledDeltaTime;
		if (fps > maxFps)
			maxFps = fps;
		if (fps < minFps)
			minFps = fps;

		tCounter += Time.unscaledDeltaTime;
		if (tCounter > 1)
		{
			tCounter = 0;
			text.text = minFps + " - " + maxFps;
			minFps = 1000;
			maxFps = 0;
		}
	}
}
