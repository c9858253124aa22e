/*
 * Builds a band of quads around a circle of radius pipeRadius, plus ten ring outlines made from
 * copies of the quad prefab spaced 6 units apart. It then moves the object down 7 units and turns
 * it 5 degrees about y. GetPointOnTorus maps v to an angle around the y axis and u to height, and
 * both the mesh and the outlines use it.
 */
using UnityEngine;

public class Pipe : MonoBehaviour {

	public GameObject quad;
	public float curveRadius;
	public float pipeRadius;
	public int curveSegmentCount;
	public int pipeSegmentCount;
	Mesh mesh;
	public Vector3[] vertices;
	int[] triangles;

	public Vector3[] listPoint;
	GameObject lineParent;

	// Use this for initialization
	void Awake(){
		
		GetComponent<MeshFilter>().mesh = mesh = new Mesh();
		mesh.name = "Pipe";
		SetVertices ();
		SetTriangles ();
		mesh.RecalculateNormals ();
	 
		transform.position = Vector3.down * 7;

		for (int i = 0 ; i < 10 ; i++){
			
			CreateLine (i);
		}

		transform.eulerAngles = new Vector3 (0f, 5,0);
	}

	void CreateLine(int m){
		lineParent = new GameObject ();
		lineParent.transform.SetParent (transform);
		// Each pass writes i and i + 1, so an even pipeSegmentCount keeps the writes in range. The
		// angle step is 2π / pipeSegmentCount.
		listPoint = new Vector3[pipeSegmentCount];

		float r = Mathf.PI * 2 / (pipeSegmentCount );

		for (int i = 0; i < pipeSegmentCount; i+=2) {

			listPoint [i] = GetPointOnTorus (0, i*r);
			listPoint [i+1] = GetPointOnTorus (0,(i+1)*r );
		}

		for (int i = 0; i < pipeSegmentCount; i++) {

			int next = i + 1;
			// Wrapping next to 0 joins the last point back to the first, closing the ring.
			if (next == pipeSegmentCount) {
				next = 0;
			}

			SetLine (listPoint [i], listPoint [next]);
		}

		lineParent.transform.position = new Vector3 (0,  m* 6 , 0);

	}

	void SetLine(Vector3 p1, Vector3 p2){

		// Points are flattened to y 0 and pushed 0.01 outward so the line quads sit just outside
		// the band. Each quad is centered on the chord, stretched to its length in x and turned to
		// face the world origin.
		p1 = new Vector3 (p1.x, 0f, p1.z);
		p2 = new Vector3 (p2.x, 0f, p2.z);
		p1 += 0.01f*p1.normalized;
		p2 += 0.01f* p2.normalized;

		Vector3 p = 0.5f *(p1 + p2);
		Transform line = Instantiate (quad, p, Quaternion.identity).transform;
		line.localScale = new Vector3 (Vector3.Distance (p1, p2), line.localScale.y, 1);

		line.LookAt (Vector3.zero);
		line.SetParent (lineParent.transform);
	}

	private void SetVertices () {
		
		vertices = new Vector3[pipeSegmentCount * curveSegmentCount * 4];

		float uStep = (2f * Mathf.PI) / curveSegmentCount;

		CreateFirstQuadRing (uStep);
		mesh.vertices = vertices;
	}

	void CreateFirstQuadRing (float u) {

		float v = 2f * Mathf.PI / pipeSegmentCount;

		Vector3 vertexA = GetPointOnTorus(0f, 0);
		Vector3 vertexB = GetPointOnTorus(u, 0);

		// Each pass writes 4 vertices: the previous and current angle at height 0, then the same
		// two at height 270 * u. vertexA and vertexB carry the current point into the next pass.
		// With pipeSegmentCount 4 the angles step by 90°, and the last pass ends at 360°, meeting
		// the first.
		for (int v1 = 1, i = 0; v1 <= pipeSegmentCount; v1++, i += 4) {
			vertices[i] = vertexA;
			vertices[i + 1] = vertexA = GetPointOnTorus(0f, v1 * v);
			vertices[i + 2] = vertexB;
			vertices[i + 3] = vertexB = GetPointOnTorus(u, v1 * v);
		}
	}

	Vector3 GetPointOnTorus (float u, float v) {

		Vector3 point;

		point.x = pipeRadius * Mathf.Sin(v);
		point.y = 270* u;
		point.z = pipeRadius * Mathf.Cos(v);	
		return point;
	}

	private void SetTriangles () {
		
		triangles = new int[pipeSegmentCount * curveSegmentCount * 6];
		
		// Quad vertices i to i+3 form triangles (i, i+1, i+2) and (i+2, i+1, i+3), which share the
		// edge from i+1 to i+2.
		for (int t = 0, i = 0; t < triangles.Length; t += 6, i += 4) {
			triangles[t] = i;
			triangles[t + 1] = triangles[t + 4] = i + 1;
			triangles[t + 2] = triangles[t + 3] = i + 2;
			triangles[t + 5] = i + 3;
		}
		mesh.triangles = triangles;
	}
}
