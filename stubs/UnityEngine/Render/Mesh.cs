// Stand-in for the Unity engine: Mesh (data only; normals and bounds computed), MeshFilter and the renderers (nothing drawn).
using System;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] v = new Vector3[0], n = new Vector3[0];
        Vector2[] u = new Vector2[0];
        int[] t = new int[0];
        BoneWeight[] w = new BoneWeight[0];
        Matrix4x4[] bp = new Matrix4x4[0];

        static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();
        public Vector3[] vertices { get => Copy(v); set => v = Copy(value); }
        public Vector3[] normals { get => Copy(n); set => n = Copy(value); }
        public Vector2[] uv { get => Copy(u); set => u = Copy(value); }
        /// <summary>Setting the triangles recalculates the bounds, as in the engine.</summary>
        public int[] triangles { get => Copy(t); set { t = Copy(value); RecalculateBounds(); } }
        public BoneWeight[] boneWeights { get => Copy(w); set => w = Copy(value); }
        public Matrix4x4[] bindposes { get => Copy(bp); set => bp = Copy(value); }
        public Bounds bounds { get; set; }

        internal MeshFilter owner; // the filter whose own copy this is
        internal Mesh Clone(MeshFilter f) => new Mesh { name = name + " Instance", v = v, n = n, u = u, t = t, w = w, bp = bp, bounds = bounds, owner = f };

        public void RecalculateBounds()
        {
            if (v.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 lo = v[0], hi = v[0];
            foreach (var p in v)
            {
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        /// <summary>Each vertex gets the normalized sum of the (area weighted) normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            var acc = new Vector3[v.Length];
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 f = Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]);
                for (int k = 0; k < 3; k++) acc[t[i + k]] += f;
            }
            for (int i = 0; i < acc.Length; i++) acc[i] = acc[i].normalized;
            n = acc;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>The filter's own copy of the shared mesh, made on first read (a new mesh when there is none).</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = new Mesh { owner = this };
                else if (sharedMesh.owner != this) sharedMesh = sharedMesh.Clone(this);
                return sharedMesh;
            }
            set => sharedMesh = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>The renderer's own copy of the shared material, made on first read.</summary>
        public Material material
        {
            get { if (sharedMaterial != null && sharedMaterial.owner != this) sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)", owner = this }; return sharedMaterial; }
            set => sharedMaterial = value;
        }
        public bool useLightProbes = true, receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
    }
}
