/*
 * Keeps a pool of disk objects under this transform. Every waitTime seconds it places one behind
 * the player along the player's last move, then shrinks it to zero over duratinonOut seconds.
 * listDisk works as a stack: GetDisk pops the last entry or makes a new disk when the list is
 * empty, and ScaleDisk pushes the disk back once it has shrunk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DiskFollow : MonoBehaviour {

	public GameObject diskPrefab;
	public List<Transform> listDisk;

	public Transform playerTran;
	public Vector3 localScale;
	public int firstCount;
	public float waitTime;
	public float duratinonOut;
	public float duratinonIn;
	public float distantPlayer;
	private PlayerControler playerControler;


	// Use this for initialization
	void Awake () {

		for (int i = 0; i < firstCount; i++) {

			Transform newDisk = InstantNewDisk ();
			listDisk.Add (newDisk);
		}

		playerTran = MainGameObject.Main.playerCtr.transform;
		playerControler = MainGameObject.Main.playerCtr;
		StartCoroutine (StartCallDisk ());
	}

	private Transform InstantNewDisk(){
		
		// New disks start below the scene at y -5 and are parented to this object.
		GameObject disk = Instantiate (diskPrefab, new Vector3 (0, -5, 0), Quaternion.identity);
		Transform newTran = disk.transform;
		newTran.SetParent (transform);
		return newTran;
	}

	IEnumerator StartCallDisk(){

		while (true) {
			yield return new WaitForSeconds (waitTime);
			CallDisk ();
		}
	}

	void CallDisk(){
		
		Transform newDisk = GetDisk ();
		SetupDisk (newDisk);
		StartCoroutine (ScaleDisk (newDisk));
	
	}

	void SetupDisk (Transform newDisk) {
		// The disk goes distantPlayer units behind the player, opposite last frame's move. Looking
		// at the y axis at its own height turns it to face the center column.
		newDisk.position = playerTran.position - distantPlayer * playerControler.translate.normalized;
		newDisk.localScale = localScale;
		newDisk.LookAt (new Vector3 (0f, newDisk.position.y, 0f));
	}

	IEnumerator ScaleDisk(Transform newDisk){
		
		float timer = 0;
		while (timer < duratinonOut){
			timer += Time.deltaTime;
			// A disk goes back to the list only after reaching zero scale. Calls that overlap a
			// shrink therefore take other disks or create new ones.
			newDisk.localScale = Vector3.Lerp (localScale, Vector3.zero, timer/duratinonOut);
			yield return null;
		} 

		listDisk.Add (newDisk);
	}
	
	private Transform GetDisk(){
		
		Transform obj;
		if (listDisk.Count == 0) {
			obj = InstantNewDisk ();

		} else {
			obj = listDisk [listDisk.Count - 1];
			listDisk.RemoveAt (listDisk.Count - 1);
		}
		return obj ;
	}
}
