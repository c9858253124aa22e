/*
 * Tracks one gem's state (On, Off, Moving) and animates its alpha and scale through its own
 * material instance. The fading flag puts fades in sequence: a fade started while another runs
 * waits until the flag clears, so FadeIn followed by FadeOut plays in order. FadeOut sets the
 * state to Off as it starts and hands the gem back to the gem controller when it finishes.
 */
using UnityEngine;
using System.Collections;

public class GemUnit : MonoBehaviour {

	private CubeUnit cubeUnit;
	private GemUnit gemunit;
	public State state = State.Off;
	private Material mat;
	private BoxCollider box;
	private bool fading = false;

	void Awake(){

		gemunit = this;
		// Reading .material gives this renderer its own material instance, so alpha and fog
		// changes affect only this gem.
		mat = GetComponent<MeshRenderer>().material;
		box = GetComponent<BoxCollider> ();
	}

	public bool IsOn(){
		if (state == State.On) {
			return true;
		}
		return false;
	}

	public bool IsOff(){
		if (state == State.Off) {
			return true;
		}
		return false;
	}

	public bool IsMoving(){
		if (state == State.Moving) {
			return true;
		}
		return false;
	}

	public void SetOn(){
		state = State.On;
	}

	public void SetOff(){
		state = State.Off;
	}

	public void SetMoving(){
		state = State.Moving;
	}

	public void FadeOut(float duration){
		StartCoroutine (StartFadeOut (duration));
	}

	IEnumerator StartFadeOut(float duration){

		while (fading) {
			yield return null;
		}

		// The state is Off for the whole fade, so the player's trigger, which checks IsOn, no
		// longer collects the gem.
		SetOff ();
		fading = true;

		float elapsed = 0;
		mat.SetFloat ("_alpha", 1);
		transform.localScale = Vector3.one;

		// With <= the loop runs at least one frame. The end values are then set exactly, because
		// elapsed usually overshoots duration.
		while(elapsed <= duration){
			mat.SetFloat ("_alpha", 1 - elapsed / duration);
			transform.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, elapsed / duration);

			elapsed += Time.deltaTime;
			yield return null;
		}

		mat.SetFloat ("_alpha", 0);
		transform.localScale = Vector3.zero;

		// Hands the gem back to the gem controller only after it is invisible; fading is cleared
		// after that.
		PreloadScene.Instance.gemCtr.SetGem (gameObject, gemunit);
		fading = false;
	}

	public void FadeIn(float duration){
		StartCoroutine (StartFadeIn (duration));
	}

	IEnumerator StartFadeIn(float duration){
		while (fading) {
			yield return null;
		}

		fading = true;

		float elapsed = 0;
		mat.SetFloat ("_alpha", 0);
		transform.localScale = Vector3.zero;

		while(elapsed <= duration){
			mat.SetFloat ("_alpha", elapsed / duration);
			transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, elapsed / duration);
			elapsed += Time.deltaTime;
			yield return null;
		}

		mat.SetFloat ("_alpha", 1);
		transform.localScale = Vector3.one;

		fading = false;
	}

	public void SetFogColor(Color col){
		mat.SetColor ("_FogColor", col);
	}


	public void EnableBox(bool isEnable){
		box.enabled = isEnable;
	}

	public void SetCubeUnit(CubeUnit cube){
		cubeUnit = cube;
	}

	/// <summary>
	/// Tells the linked cube to drop its gem before forgetting it. Does nothing when no cube is
	/// linked.
	/// </summary>
	public void ReSetCubeUnit(){
		if (cubeUnit != null) {
			cubeUnit.ResetGem ();
			cubeUnit = null;
		}
	}

	public enum State{

		On,
		Off,
		Moving
	}
}
