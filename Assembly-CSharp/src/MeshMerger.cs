/*
 * Merges the meshes of the listed MeshFilters into one SkinnedMeshRenderer on this object; if the
 * list is empty, it uses every MeshFilter under this object. Each source transform becomes a bone
 * with an identity bind pose, and each vertex is weighted fully to its own bone. As a result, each
 * merged vertex is placed by the transform of the object it came from. The source MeshRenderers
 * are then disabled, so only the merged mesh is drawn.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour 
{
	public MeshFilter[] meshFilters;
	public Material material;
    // Use this for initialization
    void Start () 
	{
        if (meshFilters.Length == 0)
        {
            Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
            meshFilters = new MeshFilter[filters.Length];
            int filterIndex = 0;
            foreach (Component filter in filters)
            {
                meshFilters[filterIndex++] = (MeshFilter)filter;
            }
        }

        // The first pass adds up the vertex, normal, triangle-index and UV counts, which set the
        // sizes of the merged arrays.
        int i = 0, j = 0;
        int k = i, m = j;
        foreach (MeshFilter filter in meshFilters)
        {
            i += filter.mesh.vertices.Length;
            j += filter.mesh.normals.Length;
            k += filter.mesh.triangles.Length;
            m += filter.mesh.uv.Length;
            // If no material is assigned, the first filter's renderer supplies it, and all merged
            // geometry draws with that one material.
            if(material == null)
            {
                material = filter.gameObject.GetComponent<MeshRenderer>().material;
            }
        }

		Vector3[] v = new Vector3[i];
		Vector3[] n = new Vector3[j];
		Transform[] t = new Transform[meshFilters.Length];
		Matrix4x4[] m1 = new Matrix4x4[meshFilters.Length];
		BoneWeight[] w = new BoneWeight[i];
        int[] tris = new int[k];
        Vector2[] uv = new Vector2[m];

        int vt = 0;
        int vn = 0;
        int vtris = 0;
        int vuv = 0;
        i = 0;
		foreach(MeshFilter filter in meshFilters)
		{
            foreach (int tri in filter.mesh.triangles)
            {
                // Each index is offset by the number of vertices already copied: if the first mesh
                // had 24 vertices, index 0 of the second mesh becomes 24.
                tris[vtris++] = tri + vt;
            }
            t [i] = filter.transform;
            m1 [i] = Matrix4x4.identity;
            foreach (Vector3 vert in filter.mesh.vertices)
            {
                w[vt].weight0 = 1f;
                // Bone index i is this filter's position in t, so each vertex follows its own
                // source transform.
                w[vt].boneIndex0 = i;
                v[vt++] = vert;
            }
            foreach (Vector3 normal in filter.mesh.normals)
            {
                n[vn++] = normal;
            }
            foreach (Vector2 _uv in filter.mesh.uv)
            {
                uv[vuv++] = _uv;
            }
            i++;

            MeshRenderer mr = filter.gameObject.GetComponent (typeof(MeshRenderer)) as MeshRenderer;
			if (mr)
            {
                mr.enabled = false;
            }
		}

		Mesh me = new Mesh ();
		me.name = gameObject.name;
		me.vertices = v;
		me.normals = n;
		me.boneWeights = w;
        me.uv = uv;
        me.triangles = tris;
        me.bindposes = m1;

		SkinnedMeshRenderer smr = gameObject.AddComponent (typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		smr.sharedMesh = me;
		smr.bones = t;
		smr.material = material;
	}
}
