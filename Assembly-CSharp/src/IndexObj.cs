/*
 * Stores the pool type of an object, which PoolObj reads on return.
 */
using UnityEngine;

public class IndexObj : MonoBehaviour {

	public TypeObj index;

	public TypeObj GetIndex(){
		return index;
	}

	public void SetIndex(TypeObj newIndex){

		index = newIndex;
	}
}
