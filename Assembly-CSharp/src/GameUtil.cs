/*
 * Static tween and helper routines for Unity objects. Each public animation method starts a
 * private coroutine on the MonoBehaviour passed as ctrl, so the animation belongs to that
 * component rather than to the animated object. The coroutines read a start value, then
 * interpolate it every frame from elapsed time over duration. Some use scaled Time.deltaTime and
 * others unscaled time, which keeps them running while Time.timeScale is 0. Optional easing
 * functions remap progress and default to the identity LinearFunc. The other helpers apply
 * opacity, layer, shader and grayscale settings across a hierarchy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUtil {
	/// <summary>
	/// Quartic ease-in-out on 0..1: the first half is 0.5*(2t)^4 and the second half mirrors it,
	/// e.g. t=0.25 gives 0.03125, t=0.5 gives 0.5 and t=0.75 gives 0.96875.
	/// </summary>
	public static float QuartEaseInOut (float time) {
		time *= 2;
		if (time < 1) {
			return 0.5f * time * time * time * time;
		} else {
			time -= 2;
			return -0.5f * ( (time) * (time) * (time) * (time) - 2);
		}
	}
	
	public static void ScaleUI (   MonoBehaviour ctrl,
							GameObject obj, 
                                   Vector3 toScale, 
                                   float duration,
                                   System.Func<float, float> easeFunc = null){

		// A null easeFunc falls back to LinearFunc, so progress equals elapsed/duration.
		easeFunc = (easeFunc!=null)? easeFunc : LinearFunc;

		ctrl.StartCoroutine( StartScaleUI( obj, toScale, duration, easeFunc ));

	}


	private static IEnumerator StartScaleUI ( GameObject obj, 
                                              Vector3 toScale, 
                                              float duration,
    	                                      System.Func<float, float> easeFunc){

		float elapsed = 0;
		Vector2 from = obj.transform.localScale;

		// Unscaled time keeps the scale animating while the game is paused. Vector3.Lerp clamps
		// its factor, so an elapsed value that overshoots on the last frame still lands on
		// toScale, and the line after the loop snaps to it exactly.
		while ( elapsed <= duration){
			elapsed += Time.unscaledDeltaTime;
			obj.transform.localScale = Vector3.Lerp( from, toScale, easeFunc( elapsed / duration));
			yield return null;
		}
		obj.transform.localScale = toScale;

	}

	public static void SetUIOpacity ( GameObject obj,  float opacity){
		// Recurses through every descendant, keeping RGB. An object without a Graphic is skipped,
		// but its children still get the new alpha.
		if (obj.GetComponent<Graphic>() != null){
			var c = obj.GetComponent<Graphic>().color;
			obj.GetComponent<Graphic>().color = new Color ( c.r, c.g, c.b, opacity);
		}
		for (int i = 0; i< obj.transform.childCount; i++){
			SetUIOpacity( obj.transform.GetChild(i).gameObject, opacity);
		}
	}
	
	public static void SetGoOpacity ( GameObject obj,  float opacity){
		// Unlike SetUIOpacity, this reaches only direct children and expects a Renderer on the
		// object and on each child; the value goes to the shader property "_Alpha".
		obj.GetComponent<Renderer>().material.SetFloat("_Alpha", opacity);
		for (int i = 0; i< obj.transform.childCount; i++){
			obj.transform.GetChild(i).GetComponent<Renderer>().material.SetFloat("_Alpha", opacity);
		}
	}

	public static void SetRectPosX ( GameObject obj, float x){
		var pos = obj.GetComponent<RectTransform>().anchoredPosition;
		pos.x = x;
		obj.GetComponent<RectTransform>().anchoredPosition = pos;
	}

	public static void CounterUIText ( MonoBehaviour ctrl, Text lb, int fromValue, int toValue, float duration) {
		ctrl.StartCoroutine( StartCounterUIText( lb, fromValue, toValue, duration));
	}
	
	private static IEnumerator StartCounterUIText ( Text lb, int fromValue, int toValue, float duration){
		
		// Shows fromValue at once, then each frame the lerped value cast to int, which truncates:
		// counting 0 to 10 over 1 s shows 5 at t=0.55. After the loop toValue is written, so a
		// zero duration shows the final value directly.
		lb.text = fromValue.ToString();
		
		var t = 0f;
		while (t < duration){
			t += Time.deltaTime;
			int value = (int) Mathf.Lerp ( fromValue, toValue, t / duration);
			lb.text = value.ToString();
			yield return null;
		}
		
		lb.text = toValue.ToString ();
	}
	
	/// <summary>
	/// Each step starts a MoveGO tween of smoothDuration toward a fresh random offset from the
	/// starting position, then waits that same time, so the moves chain end to end. The counter
	/// advances by smoothDuration per step, so duration 1 with smoothDuration 0.25 makes 4 moves.
	/// </summary>
	private static IEnumerator StartSmoothShakeGO(MonoBehaviour ctrl,GameObject obj, float shakeRange, float smoothDuration, float duration){

		var originalPos = obj.transform.position;
		var shakeTimeCounter = 0f;

		while (shakeTimeCounter < duration){

			shakeTimeCounter += (smoothDuration);
			var randX = RandomShakeRange( shakeRange);
			var randY = RandomShakeRange( shakeRange);
			var randZ = RandomShakeRange( shakeRange );

			var range = new Vector3 ( randX, randY, randZ);
			MoveGO( ctrl, obj, smoothDuration, originalPos + range, 0);

			yield return new WaitForSeconds (smoothDuration);
		}
	}


	public static void SmoothShakeGO ( MonoBehaviour ctrl,GameObject obj, float shakeRange, float smoothDuration, float duration){
		ctrl.StartCoroutine ( StartSmoothShakeGO(ctrl, obj, shakeRange, smoothDuration, duration));
	}

	// GAME OBJECT
	public static void ShakeGO ( MonoBehaviour ctrl, GameObject obj, float shakeRange, float duration, bool withFitPosWhenComplete = false){
		ctrl.StartCoroutine( StartShakeGO( obj, shakeRange, duration, withFitPosWhenComplete));
	}	
	
	/// <summary>
	/// Jitters every frame with a new random offset on each axis around the captured position. The
	/// position is put back only when withFitPosWhenComplete is true.
	/// </summary>
	private static IEnumerator StartShakeGO ( GameObject obj, float shakeRange, float duration, bool withFitPosWhenComplete){
		var shakeTimeCounter = 0f;
		var originalPos = obj.transform.position;
		
		while (shakeTimeCounter < duration){
			
			shakeTimeCounter += Time.deltaTime;
			var randX = RandomShakeRange( shakeRange);
			var randY = RandomShakeRange( shakeRange);
			var randZ = RandomShakeRange( shakeRange );
			
			var range = new Vector3 ( randX, randY, randZ);
			obj.transform.position = originalPos + range;

			yield return null;
		}

		if (withFitPosWhenComplete)
			obj.transform.position = originalPos;
		
	}
	
	public static void ShakeUI ( MonoBehaviour ctrl, GameObject obj, float shakeRange, float duration){
		ctrl.StartCoroutine( StartShakeUI( obj, shakeRange, duration));
	}
	
	/// <summary>
	/// Same jitter for a RectTransform, in x and y only; the anchored position is always restored
	/// at the end.
	/// </summary>
	private static IEnumerator StartShakeUI ( GameObject obj, float shakeRange, float duration){
		var shakeTimeCounter = 0f;
		var originalPos = obj.GetComponent<RectTransform>().anchoredPosition;
		
		while (shakeTimeCounter < duration){
			
			shakeTimeCounter += Time.deltaTime;
			var randX = RandomShakeRange( shakeRange);
			var randY = RandomShakeRange( shakeRange);
			
			var range = new Vector2 ( randX, randY);
			obj.GetComponent<RectTransform>().anchoredPosition = originalPos + range;

			yield return null;
		}

		obj.GetComponent<RectTransform>().anchoredPosition = originalPos;
		
	}
	private static float RandomShakeRange ( float range){
		// Abs lets a negative range act like its magnitude, so the result lies between -|range|
		// and |range|.
		return Random.Range (-Mathf.Abs ( range), Mathf.Abs ( range));
	}

	private static float LinearFunc ( float t){
		return t;
	}

	public static void RotateGO (   MonoBehaviour ctrl,
								GameObject obj, 
	                            Vector3 axis, 
	                            float deltaAngle,
	                            float duration,
	                            System.Func<float, float> easeFunc = null){
		
		easeFunc = (easeFunc!=null)? easeFunc : LinearFunc;
		
		ctrl.StartCoroutine( StartRotateGO( obj, axis, deltaAngle, duration, easeFunc));
		
	}

	private static IEnumerator StartRotateGO ( GameObject obj, 
	                                           Vector3 axis, 
	                                           float deltaAngle, 
	                                           float duration, 
	                                           System.Func<float, float> easeFunc){
		
		// Tracks the angle already applied, so each frame rotates only the difference and the
		// steps sum to deltaAngle. Example: deltaAngle 90 with linear easing, as t moves from 1/3
		// to 1/2 of duration, rotates 45-30 = 15 degrees.
		float preAngleCounter = 0f;
		
		float t = 0f;
		while (t < duration){
			t += Time.deltaTime;
			// Clamping t makes the last frame evaluate easeFunc(1). The Min with 1 keeps an
			// overshooting ease from rotating past deltaAngle.
			t = Mathf.Min (duration, t);
			var d = Mathf.Min ( easeFunc ( t / duration), 1f);
			var angleCounter = deltaAngle * d;
			float da = angleCounter - preAngleCounter;
			
			
			preAngleCounter  = angleCounter;
			
			// TransformPoint(Vector3.zero) is the object's own world position, so it spins in
			// place about axis.
			obj.transform.RotateAround(obj.transform.TransformPoint(Vector3.zero), axis, da);
			
			yield return null;
		}
	
	}
	/// <summary>
	/// Keeps the current y and tweens only x through MoveUI; MoveYUI does the same for y.
	/// </summary>
	public static void MoveXUI ( MonoBehaviour ctrl, GameObject obj, float toX, float duration, float waitTime = 0){

		var pos = obj.GetComponent<RectTransform>().anchoredPosition;
		pos.x = toX;
		MoveUI( ctrl, obj, pos, duration, waitTime);
	}
	
	public static void MoveYUI ( MonoBehaviour ctrl, GameObject obj, float toY, float duration, float waitTime = 0){
		
		var pos = obj.GetComponent<RectTransform>().anchoredPosition;
		pos.y = toY;
		MoveUI( ctrl, obj, pos, duration, waitTime);	
		
	}
	
	public static void FadeGO ( MonoBehaviour ctrl, Material mat, string alphaPropertyName, float duration, float toAlpha, float waitTime = 0){
		ctrl.StartCoroutine( StartFadeGO( mat, alphaPropertyName, duration, toAlpha, waitTime));
	}

	private static IEnumerator StartFadeGO ( Material mat, string alphaPropertyName, float duration, float toAlpha, float waitTime){

		// A positive waitTime delays the start. The start alpha is read after the wait, so changes
		// made in the meantime are respected.
		if (waitTime > 0)
			yield return new WaitForSeconds (waitTime);	

		float t = 0;
		float fromAlpha = mat.GetFloat( alphaPropertyName);

		while ( t <= duration){
			t += Time.deltaTime;
			var a = Mathf.Lerp( fromAlpha, toAlpha, t / duration);
			mat.SetFloat(alphaPropertyName, a );
			yield return null;
		}

		mat.SetFloat (alphaPropertyName, toAlpha);
	}

	public static void SetLayerRecursive ( GameObject obj, int layer){
		obj.layer = layer;
		for ( int i = 0; i < obj.transform.childCount; i++){
			SetLayerRecursive ( obj.transform.GetChild(i).gameObject, layer);
		}
	}
	
	public static void ScaleGO ( MonoBehaviour ctrl, GameObject obj, float duration, Vector3 toScale, float waitTime = 0){
		ctrl.StartCoroutine( StartScaleGO ( obj, duration, toScale, waitTime));
	}
	
	private static IEnumerator StartScaleGO(GameObject obj, float duration, Vector3 toScale, float waitTime){
		
		yield return new WaitForSeconds ( waitTime);
		
		float t = 0;
		var fromScale = obj.transform.localScale;
		// The loop runs until t passes duration, and Lerp clamps its factor, so the final frame
		// lands on the target even without a closing assignment; the tweens below rely on the same
		// behaviour.
		while ( t <= duration){
			t += Time.deltaTime;
			obj.transform.localScale = Vector3.Lerp( fromScale, toScale, t / duration);
			yield return null;
		}
		
	}
	
	public static void MoveXGO ( MonoBehaviour ctrl, GameObject obj, float duration, float dx, float waitTime = 0){
		ctrl.StartCoroutine( StartMoveXGO( obj, duration, dx, waitTime));
	}
	
	private static IEnumerator StartMoveXGO(GameObject obj, float duration, float dx, float waitTime){
		
		if (waitTime > 0)
			yield return new WaitForSeconds (waitTime);
		
		float t = 0;
		
		var fromPosX = obj.transform.position.x;
		// dx is relative: the target x is the start x plus dx. y and z are re-read each frame, so
		// other motion on those axes is kept.
		var toPosX = fromPosX + dx;
		
		while ( t <= duration){
			t += Time.deltaTime;
			obj.transform.position = new Vector3 ( Mathf.Lerp( fromPosX, toPosX, t / duration),obj.transform.position.y,obj.transform.position.z);
			yield return null;
		}
		
	}
	
	public static void MoveGO ( MonoBehaviour ctrl, GameObject obj, float duration, Vector3 toPos, float waitTime = 0){
		ctrl.StartCoroutine( StartMoveGO( obj, duration, toPos, waitTime));
	}
	
	private static IEnumerator StartMoveGO(GameObject obj, float duration, Vector3 toPos, float waitTime){
		
		if (waitTime > 0)
			yield return new WaitForSeconds (waitTime);
		
		float t = 0;
		var fromPos = obj.transform.position;
		while ( t <= duration){
			t += Time.deltaTime;
			obj.transform.position = Vector3.Lerp( fromPos, toPos, t / duration);
			yield return null;
		}
		
	}

	public static void MoveUI(MonoBehaviour ctrl, GameObject obj, Vector2 toPos, float duration, float waitTime = 0){
		ctrl.StartCoroutine( StartMoveUI( ctrl, obj, duration, toPos, waitTime));
	}

	private static IEnumerator StartMoveUI(MonoBehaviour ctrl, GameObject obj, float duration, Vector2 toPos, float waitTime){
		
		if (waitTime > 0)
			yield return new WaitForSeconds (waitTime);
		
		float t = 0;
		var fromPos = obj.GetComponent<RectTransform>().anchoredPosition;
		while ( t <= duration){
			// Advances by unscaled time, capped at 1/30 s per frame. The move therefore runs
			// during pause, and a long frame cannot skip it: a 0.2 s frame advances only 1/30 s.
			t += Mathf.Min ( Time.unscaledDeltaTime, 1f / 30f);
			obj.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp( fromPos, toPos, t / duration);
			yield return null;
		}
		
	}

	public static void FadeUI ( MonoBehaviour ctrl, GameObject obj, float duration, float toAlpha, float waitTime = 0) {
		// The object is activated first so a fade-in from hidden is visible. FadeRecursive then
		// starts one coroutine per Graphic in the hierarchy.
		obj.SetActive ( true);
		FadeRecursive ( ctrl, obj, duration, toAlpha, waitTime);
	}

	public static void FadeOutUI ( MonoBehaviour ctrl, GameObject obj, float duration, float waitTime = 0) {
		FadeUI( ctrl, obj, duration, 0f, waitTime);
		// Deactivates the object once the wait plus the fade time has passed, measured in scaled
		// seconds.
		ctrl.StartCoroutine( StartSetActive ( obj, false, waitTime + duration));
	}
	
	public static void FadeInUI ( MonoBehaviour ctrl, GameObject obj, float duration, float waitTime = 0) {
		FadeUI( ctrl, obj, duration, 1f, waitTime);
	}

	private static IEnumerator StartSetActive ( GameObject obj, bool value, float delayTime) {
		yield return new WaitForSeconds ( delayTime);
		obj.SetActive ( value);
	}

	public static void SetActiveWithDelay ( MonoBehaviour ctrl, GameObject obj, bool value, float delayTime) {
		ctrl.StartCoroutine( StartSetActive ( obj, value, delayTime));
	}

	private static void FadeRecursive(MonoBehaviour ctrl, GameObject obj, float duration, float toAlpha, float waitTime){
		
		if ( obj.GetComponent<Graphic>() != null){
			ctrl.StartCoroutine( StartFadeOnly ( obj, duration, toAlpha, waitTime));
		}
		
		for ( int i = 0; i < obj.transform.childCount; i++){
			FadeRecursive ( ctrl, obj.transform.GetChild(i).gameObject, duration, toAlpha, waitTime);
		}
	}
	
	private static IEnumerator StartFadeOnly ( GameObject obj, float duration, float toAlpha, float waitTime){
		if (waitTime > 0)
			yield return new WaitForSeconds ( waitTime);
		// Alpha and RGB are read after the wait, and RGB is kept. Time is unscaled, so the fade
		// runs while paused.
		var graphic = obj.GetComponent<Graphic>();
		var color = graphic.color;
		var fromAlpha = color.a;
		graphic.color = new Color ( color.r, color.g, color.b, fromAlpha);
		
		float t = 0;
		while ( t <= duration){
			t += Time.unscaledDeltaTime;
			color.a = Mathf.Lerp( fromAlpha, toAlpha, t / duration);
			graphic.color = color;
			yield return null;
		}
		
	}
	
	public static void SetShaderRecursively(GameObject o, Shader shader) {
		
		// Reading Renderer.material gives this renderer its own material instance, so the shader
		// change does not touch the shared material.
		var meshRend = o.GetComponent<SkinnedMeshRenderer>();
		if(meshRend!=null) meshRend.material.shader = shader;
		
		var rend = o.GetComponent<MeshRenderer>();
		if(rend!=null) rend.material.shader = shader;
		
		foreach(Transform t in o.transform) {
			SetShaderRecursively(t.gameObject,shader);
		}
		
	}
	
	public delegate void Callback0();
	
	
	/// <summary>
	/// Waits on realtimeSinceStartup, so it ignores Time.timeScale. It is an iterator, so the
	/// caller must start it with StartCoroutine; the optional callback runs once when the time is
	/// up.
	/// </summary>
	public static IEnumerator WaitForRealSeconds ( float time, Callback0 callback = null) {
		float start = Time.realtimeSinceStartup;
		while ( Time.realtimeSinceStartup < start + time) {
			yield return null;
		}
		
		if (callback != null)
			callback();
	}
	
	/// <summary>
	/// On each skinned or plain mesh renderer in the hierarchy, swaps in the grayscale shader, sets
	/// _GrayFactor to 1 and sets _Alpha.
	/// </summary>
	public static void SetGrayScale(GameObject o, Shader grayScaleShader, float alpha) {


		var meshRend = o.GetComponent<SkinnedMeshRenderer>();
		if (meshRend != null) {
			meshRend.material.shader = grayScaleShader;
			meshRend.material.SetFloat ("_GrayFactor", 1.0f);
			meshRend.material.SetFloat("_Alpha", alpha);
		}
		
		var rend = o.GetComponent<MeshRenderer>();
		if (rend != null) {
			rend.material.shader = grayScaleShader;
			rend.material.SetFloat ("_GrayFactor", 1.0f);
			rend.material.SetFloat("_Alpha", alpha);
		}
		
		foreach (Transform t in o.transform) {
			SetGrayScale(t.gameObject, grayScaleShader, alpha);
		}
		
	}
	
	/// <summary>
	/// Only sets _GrayFactor to 0 and _Alpha; the grayscale shader assigned by SetGrayScale stays
	/// in place.
	/// </summary>
	public static void UnGrayScale(GameObject o, float alpha) {
		var meshRend = o.GetComponent<SkinnedMeshRenderer>();
		
		if (meshRend != null) {
			meshRend.material.SetFloat ("_GrayFactor", 0);
			meshRend.material.SetFloat("_Alpha", alpha);
		}
		
		var rend = o.GetComponent<MeshRenderer>();
		if (rend != null) {
			rend.material.SetFloat ("_GrayFactor", 0);
			rend.material.SetFloat("_Alpha", alpha);
		}
		
		foreach (Transform t in o.transform) {
			UnGrayScale(t.gameObject, alpha);
		}
	}

}
