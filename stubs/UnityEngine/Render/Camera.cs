// Stand-in for the Unity engine: Camera (no renderer: Render only clears its target), Gizmos, QualitySettings.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, nearClipPlane = 0.3f, fieldOfView = 60f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;

        static IEnumerable<Camera> Active => GameObject.SceneObjects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled);
        public static Camera main => Active.FirstOrDefault(c => c.gameObject.CompareTag("MainCamera"));
        public static Camera[] allCameras => Active.ToArray();

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>A ray from the near plane through the screen point (pixels, origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float nx = p.x / pixelWidth * 2f - 1f, ny = p.y / pixelHeight * 2f - 1f;
            Quaternion rot = transform.rotation;
            if (orthographic)
                return new Ray(transform.position + rot * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane), rot * Vector3.forward);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 d = new Vector3(nx * t * aspect, ny * t, 1f);
            return new Ray(transform.position + rot * (d * nearClipPlane), rot * d);
        }

        /// <summary>Nothing is drawn: the target is filled with the background colour.</summary>
        public void Render()
        {
            if (targetTexture != null) System.Array.Fill(targetTexture.pixels, backgroundColor);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// An empty body: Unity draws the line when gizmos are shown, from OnDrawGizmos, but here
        /// no line is drawn or recorded.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
