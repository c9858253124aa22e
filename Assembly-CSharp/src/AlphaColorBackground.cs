/*
 * Builds a flat quad that fills the camera's view at a fixed depth and draws it with the given
 * material as a background. UpdateMesh, reached through Reset, casts a ray through each screen
 * corner and places a vertex nearClipPlane + distance along each ray. The quad lives on its own
 * object in the camera's layer. That object is created once and reused, and each Reset gives it a
 * new mesh. OnDrawGizmos repeats the same corner math to draw the four corner rays in red in the
 * editor.
 */
using UnityEngine;

public class AlphaColorBackground : MonoBehaviour
{
	public float distance = 10f;
	public Material mat;

	private Vector3 p0, p1, p2, p3;
	private GameObject bg;
	
	public void Reset ()
	{
		UpdateMesh ();
	}

	void Update ()
	{
	}

	void UpdateMesh ()
	{
		Camera cam = GetComponent<Camera>();
		
		// The depth is measured along each corner ray, not along the view axis: with nearClipPlane
		// 0.3 and distance 10, each corner sits 10.3 units along its ray from the ray origin.
		float viewDist = cam.nearClipPlane + distance;
		Ray ray = cam.ScreenPointToRay (new Vector3 (0, 0, 0));
		p0 = ray.origin + viewDist * ray.direction;
		
		ray = cam.ScreenPointToRay (new Vector3 (0, cam.pixelHeight, 0));
		p1 = ray.origin + viewDist * ray.direction;
		
		ray = cam.ScreenPointToRay (new Vector3 (cam.pixelWidth, 0, 0));
		p2 = ray.origin + viewDist * ray.direction;
		
		ray = cam.ScreenPointToRay (new Vector3 (cam.pixelWidth, cam.pixelHeight, 0));
		p3 = ray.origin + viewDist * ray.direction;
		
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[]{p0, p1, p2, p3};
		// The vertices run bottom-left, top-left, bottom-right, top-right, so triangles (0,1,2)
		// and (1,3,2) cover the whole quad, and their winding decides which side faces the camera.
		mesh.triangles = new int[]{0, 1, 2, 1, 3, 2};
		
		// The background object is created only on the first call; later calls reuse bg and only
		// swap in the new mesh and renderer settings.
		if (bg == null) {
			bg = new GameObject(gameObject.name + " - Color Background", typeof (MeshFilter), typeof (MeshRenderer));
			bg.layer = gameObject.layer;
		}
		
		bg.GetComponent<MeshFilter>().mesh = mesh;
		bg.GetComponent<MeshRenderer>().material = mat;
		bg.GetComponent<MeshRenderer>().useLightProbes = false;
		bg.GetComponent<MeshRenderer>().receiveShadows = false;
		bg.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
	}

	void OnDrawGizmos ()
	{
		Camera cam = GetComponent<Camera>();
		
		// Setup
		float viewDist = cam.nearClipPlane + distance;
		Ray ray = cam.ScreenPointToRay (new Vector3 (0, 0, 0));
		Vector3 p0 = ray.origin + viewDist * ray.direction;
		
		Gizmos.color = Color.red;
		Gizmos.DrawLine (ray.origin, p0);
		
		ray = cam.ScreenPointToRay (new Vector3 (0, cam.pixelHeight, 0));
		Vector3 p1 = ray.origin + viewDist * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine (ray.origin, p1);
		
		
		ray = cam.ScreenPointToRay (new Vector3 (cam.pixelWidth, 0, 0));
		Vector3 p2 = ray.origin + viewDist * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine (ray.origin, p2);
		
		ray = cam.ScreenPointToRay (new Vector3 (cam.pixelWidth, cam.pixelHeight, 0));
		Vector3 p3 = ray.origin + viewDist * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine (ray.origin, p3);
	}
}
