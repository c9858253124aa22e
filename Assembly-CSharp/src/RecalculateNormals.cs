using UnityEngine;

public class RecalculateNormals : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Reading .mesh makes a per-object copy, so the shared mesh asset is not changed.
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		mesh.RecalculateNormals ();
	}
}
