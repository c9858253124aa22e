/*
 * Picks a color theme each time the scene wakes and writes its colors into the shared materials,
 * the camera background and the gem controller. The theme comes from a counter kept in Settings,
 * which is advanced so the next launch gets the next theme. The fog blend on four scene materials
 * starts at 0. FadeGame ramps it to 1 over 0.3 seconds and resets the gems. Instance is assigned
 * in Awake, so other scripts can reach it only after that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ColorController : MonoBehaviour {
	
	public List<ColorData> listColor;
	public List<Texture> listTexture;
	public Material mainMat;
	public Material playerMat;
	public Material playerTextureMat;
	public Material frogMat;
	public Material circleMat;
	public Material vegetableMat;
	public Material bgMat;
	public Material fogEyeMat;
	public Material gemMat;


	public int defaultIndex;
	public int index;
	private const float duration = 0.3f; 
	
	public static ColorController Instance {get; private set;}
	

	// Use this for initialization
	void Awake(){
		Instance = this;

		// The stored play counter doubles as the theme index, and a value past the end wraps to 0
		// and is written back. Index + 1 is then stored: with 4 themes, a stored 3 gives theme 3
		// now and stores 4, and on the next launch 4 wraps to theme 0 and stores 1.
		index = Settings.GetTimePlay();
		if (index >= listColor.Count){
			index = 0;
			Settings.SetTimePlay (0);
		}

		Settings.SetTimePlay (index + 1);

		SetColor (index);
		SetFogLerp (0);
	}

	/// <summary>
	/// Theme i must be a valid index into listColor. Its Bg color is also written as _FogColor on
	/// every fogged material, so fogged geometry blends into the camera background.
	/// </summary>
	private void SetColor(int i){
		Camera.main.backgroundColor = listColor [i].Bg;

		playerMat.SetColor ("_FrontColor", listColor[i].Player);
		playerMat.SetColor ("_LeftColor",  listColor[i].Player);
		playerMat.SetColor("_FogColor", listColor[i].Bg);
		playerMat.SetColor ("_MidleColorLeft", listColor[i].DownLeft);
		playerMat.SetColor ("_MidleColorFront", listColor[i].DownFront);

		playerTextureMat.SetColor("_FogColor", listColor[i].Bg);

		mainMat.SetColor ("_FrontColor", listColor[i].UpFront);
		mainMat.SetColor ("_TopColor", listColor[i].UpTop);
		mainMat.SetColor ("_LeftColor", listColor[i].UpLeft);
		mainMat.SetColor("_FogColor", listColor[i].Bg);
		mainMat.SetColor ("_MidleColorLeft", listColor[i].DownLeft);
		mainMat.SetColor ("_MidleColorFront", listColor[i].DownFront);

		frogMat.SetColor ("_TopColor", listColor[i].FrogTop);
		frogMat.SetColor ("_BottomColor", listColor[i].FrogBottom);
		frogMat.SetColor("_FogColor", listColor[i].Bg);
		fogEyeMat.SetColor ("_Color", listColor [i].frogEye);
		fogEyeMat.SetColor ("_FogColor", listColor[i].Bg);

		circleMat.SetColor ("_Color", listColor [i].Circle);

		vegetableMat.SetColor ("_Color", listColor [i].Vegetable);
		vegetableMat.SetColor ("_FogColor", listColor[i].Bg);

		gemMat.SetColor ("_FogColor", listColor [i].Bg);


		// Gems get the fog color through their controller rather than through gemMat alone.
		PreloadScene.Instance.gemCtr.ChangeFogColor (listColor [i].Bg);
	}

	/// <summary>
	/// Reads the theme that Awake chose through index.
	/// </summary>
	public Color GetBgColor {
		get {
			return listColor [index].Bg;
		}
	}

	/// <summary>
	/// The id CHARACTER_0 keeps the untextured playerMat and ignores tex. Any other id puts tex on
	/// playerTextureMat and switches the player to it.
	/// </summary>
	public void SetPlayerTexture(string id, Texture tex){

		if (id.Equals ("CHARACTER_0")) {
			MainGameObject.Main.playerCtr.ChangeMaterial (playerMat);
		} else {
			
			playerTextureMat.SetTexture ("_MainTex", tex);
			MainGameObject.Main.playerCtr.ChangeMaterial (playerTextureMat);
		}
	}


	public void FadeGame(){
		StartCoroutine (StartFade ());

		ResetGem ();
	}

	IEnumerator StartFade(){
		
		float timer = 0;
		// The blend goes timer / duration each frame. The last pass can stop short of 1, so the
		// final call pins it at 1.
		while (timer < duration) {
			SetFogLerp (timer / duration);
			timer += Time.deltaTime;
			yield return null;
		}

		SetFogLerp (1f);
	}

	/// <summary>
	/// Only these four materials blend. playerMat, playerTextureMat, circleMat and gemMat keep
	/// their own _FogLerp.
	/// </summary>
	private void SetFogLerp(float value){
		vegetableMat.SetFloat ("_FogLerp", value);
		mainMat.SetFloat ("_FogLerp", value);
		fogEyeMat.SetFloat ("_FogLerp", value);
		frogMat.SetFloat ("_FogLerp", value);
	}

	private void ResetGem(){
		PreloadScene.Instance.gemCtr.Resetgem ();
	}
}
