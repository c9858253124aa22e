/*
 * Click behaviour for canvas objects. A click plays the click sound, pulses the scale up by
 * scaleZoom and back, and only then invokes onClick. The running flag drops clicks that arrive
 * during the pulse.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class OnClickCanvasButton : MonoBehaviour, IPointerClickHandler {

	public float scaleZoom = 1.3f;
	public UnityEvent onClick;
	private float timeZoomOut = 0.15f;
	private float timeZoomIn = 0.15f;
	
	private float distanceScale;
	private Vector3 fromScale;
	private Vector3 toScale;
	
	public bool running = false;
	
	void Start () {
		
		// Captures the rest scale once, at Start; toScale is that scale times scaleZoom, so 1
		// becomes 1.3.
		fromScale = transform.localScale;
		toScale = fromScale * scaleZoom;
		distanceScale = toScale.x - fromScale.x;
		
	}
	
	void OnDisable () {
		// Restores the rest scale and clears running, so the button works again after being
		// re-enabled.
		Reset();
	}
	
	void Reset () {
		running = false;
		transform.localScale = fromScale;
	}
	
	public void OnPointerClick (PointerEventData eventData) {
		if (!running)
			StartCoroutine ( ButtonClickEnd ());
	}
	
	public IEnumerator ButtonClickEnd () {
		running = true;

		MainAudio.Main.PlaySound( TypeAudio.Click);
		
		
		float currentTime = 0;
		// Unscaled time lets the pulse and the handler run while Time.timeScale is 0. onClick
		// fires about 0.3 s after the tap.
		while ( currentTime < timeZoomOut ) {
			transform.localScale = Vector3.Lerp ( fromScale, toScale, currentTime / timeZoomOut );
			currentTime += Time.unscaledDeltaTime;
			yield return null;
		}
		
		currentTime = 0;
		while ( currentTime < timeZoomIn ) {
			transform.localScale = Vector3.Lerp ( toScale, fromScale, currentTime / timeZoomIn );
			currentTime += Time.unscaledDeltaTime;
			yield return null;
		}
		
		onClick.Invoke ();
		
		running = false;
	}
}
