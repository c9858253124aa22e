/*
 * Keeps one list of pooled GameObjects per TypeObj, pre-filled in Awake from listInputObj, plus
 * each type's prefab for growth. GetObj pops from the end of the list, or creates a new tagged
 * copy when the list is empty. SetObj returns an object to the list named by its IndexObj tag.
 * Neither call activates or deactivates the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolObj : MonoBehaviour {

	public InputObj[] listInputObj;
	Dictionary <TypeObj, List <GameObject>> listDict ;
	Dictionary <TypeObj, GameObject > prefabDict ;

	static private PoolObj main;
	// Use this for initialization
	void Awake () {
		
		SetDictList ();
		main = this;
	}

	static public PoolObj Main{
		get {
			return main;
		}
	}

	void SetDictList(){
		
		listDict = new Dictionary <TypeObj,List<GameObject>> ();
		prefabDict = new Dictionary <TypeObj, GameObject > ();
		for (int i = 0; i < listInputObj.Length; i++) {
			SetUnitListObj (i, listInputObj [i].type, listInputObj [i].prefObject, listInputObj [i].firstCount, listInputObj [i].isDeActive);
			// Dictionary.Add throws on a repeated key, so each TypeObj may appear only once in
			// listInputObj.
			prefabDict.Add (listInputObj [i].type, listInputObj [i].prefObject);
		}
	}

	void SetUnitListObj (int index, TypeObj type, GameObject prefab, int count, bool isDeActive){
		
		List <GameObject> listObj = new List <GameObject> ();
		listDict.Add (type, listObj);

		for (int j = 0; j < count; j++) {
			GameObject obj =  Instantiate (prefab);
			// The IndexObj tag lets SetObj find this copy's list later.
			obj.AddComponent<IndexObj> ().SetIndex (listInputObj [index].type);
			listObj.Add (obj);
			if (isDeActive) {
				obj.SetActive (false);
			}
		}
	}

	public GameObject GetObj (TypeObj type){

		GameObject obj;

		// A type missing from listInputObj makes the indexer throw KeyNotFoundException.
		List <GameObject> listObj = listDict [type];
		if (listObj.Count > 0) {

			int index = listObj.Count - 1;
			obj = listObj [index];
			listObj.RemoveAt (index);

		} else {
			
			obj = Instantiate (prefabDict [type]);
			obj.AddComponent<IndexObj> ().SetIndex (type);
		}

		return obj;
	}

	public void SetObj (GameObject newObj){

		// The object needs an IndexObj, which every object created here has.
		TypeObj type = newObj.GetComponent<IndexObj> ().GetIndex ();
		List <GameObject> listObj = listDict [type];
		listObj.Add (newObj);
	}
}
