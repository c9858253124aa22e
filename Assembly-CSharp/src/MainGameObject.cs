/*
 * Fits the camera to the screen, registers itself as Main and hands the player to PreloadScene's
 * road controller, then resets boxes and road on Start.
 */
using UnityEngine;

public class MainGameObject : MonoBehaviour 
{
	static MainGameObject main;
	public PlayerControler playerCtr;
	public CameraController camCtr;
	public ColorController colorCtr;


	void Awake()
	{
		// Keeps the view width of a 1080x1920 frame: size 9.6 gives 5.4, which becomes 11.7 on a
		// 1080x2340 screen.
		float halfWidth = Camera.main.orthographicSize / 1920.0f * 1080.0f;
		Camera.main.orthographicSize = halfWidth / Screen.width * Screen.height;
		main = this;
		SetPlayerTrans();
	}

	public void SetPlayerTrans()
	{
		PreloadScene.Instance.roadCtr.SetPlayer (playerCtr.transform);
	}

	void Start () 
	{
		PreloadScene.Instance.boxSG.ResetListBox();
		PreloadScene.Instance.roadCtr.Reset();
		colorCtr.FadeGame();
	}
	
	

	public static MainGameObject Main{
		get {return main;}
	}


}
