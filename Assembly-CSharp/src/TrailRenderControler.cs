/*
 * Each frame puts this object distantPlayer units behind the player, opposite the player's last
 * move.
 */
using UnityEngine;

public class TrailRenderControler : MonoBehaviour {

	public float speed;
	public float areaMove = 0;
	public PlayerControler playerControler;
	public float distantPlayer;
	private Transform playerTran = null;
	private float distance ;

	// Use this for initialization
	void Start () {
		playerTran = MainGameObject.Main.playerCtr.transform;
		playerControler = MainGameObject.Main.playerCtr;
		ResetPos ();
		distance = this.transform.position.magnitude; 
	}

	void Update () {
		ResetPos ();
	}

	void ResetPos(){
		// A zero translate normalizes to zero, which leaves the object on the player.
		transform.position = playerTran.position - distantPlayer * playerControler.translate.normalized;
	}
}
