/*
 * Builds a full-screen quad a set distance in front of this object's camera and fades that quad's
 * material between two colours. UpdateMesh runs once in Start. It casts rays through the four
 * screen corners and puts the resulting mesh on a child object on the Building layer. Update moves
 * blend toward 1 over blendDuration seconds and writes the blended colour to the material's
 * _Color. ChangeColor starts a new fade that begins at the current target colour.
 */
using UnityEngine;

public class ColorBackground : MonoBehaviour
{
    public Material mat;
    public float blendDuration = 2.0f;
    public Color color1 = Color.red;
    public Color color2 = Color.yellow;

    public float distance = 10.0f;
    public LayerMask layer;

    Vector3 p0, p1, p2, p3;
    GameObject bg;

    float blend;

    void Start()
    {
        UpdateMesh();
        // Because blend starts at 1, the first frames show color2 (as set by SetStartColor) with
        // no fade-in.
        blend = 1.0f;
    }

    void Update()
    {
        // For example, with blendDuration 2 at 60 fps, each frame adds about 0.0083, so blend
        // reaches 1 after 2 seconds. A blendDuration of 0 gives an infinite step, which Clamp01
        // turns into an instant switch.
        blend = Mathf.Clamp01(blend + Time.deltaTime / blendDuration);
        mat.SetColor("_Color", Color.Lerp(color1, color2, blend));
    }

    void UpdateMesh()
    {
        Camera cam = GetComponent<Camera>();
        // This local hides the field, so each corner sits this.distance beyond the near clip plane
        // along its ray.
        float distance = cam.nearClipPlane + this.distance;
        Ray ray = cam.ScreenPointToRay(new Vector3(0, 0, 0));
        p0 = ray.origin + distance * ray.direction;
        ray = cam.ScreenPointToRay(new Vector3(0, cam.pixelHeight, 0));
        p1 = ray.origin + distance * ray.direction;
        ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth, 0, 0));
        p2 = ray.origin + distance * ray.direction;
        ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth, cam.pixelHeight, 0));
        p3 = ray.origin + distance * ray.direction;

        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] { p0, p1, p2, p3 };
        // The vertices are bottom-left, top-left, bottom-right and top-right, so triangles 0-1-2
        // and 1-3-2 together cover the rectangle.
        mesh.triangles = new int[] { 0, 1, 2, 1, 3, 2 };
        mesh.name = "Plane";
        // The child is created only on the first call; a later call would just replace its mesh
        // and renderer settings.
        if (bg == null)
        {
            bg = new GameObject(gameObject.name + " - Color Background", typeof(MeshFilter), typeof(MeshRenderer));
            bg.layer = LayerMask.NameToLayer("Building");
            // worldPositionStays true keeps the quad at the world corners just computed, and from
            // then on it moves with the camera.
            bg.transform.SetParent(transform, true);
        }
        bg.GetComponent<MeshFilter>().mesh = mesh;
        bg.GetComponent<MeshRenderer>().material = mat;
        bg.GetComponent<MeshRenderer>().useLightProbes = false;
        bg.GetComponent<MeshRenderer>().receiveShadows = false;
        bg.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
    }

    public void SetStartColor(Color color)
    {
        // This changes only the fade's target colour; while blend is 1, the next Update shows it
        // at once.
        color2 = color;
    }

    public void ChangeColor(Color color)
    {
        // The previous target becomes the new start colour even if a fade was only partway done,
        // so the colour jumps from the partial blend to the old target.
        color1 = color2;
        color2 = color;
        blend = 0.0f;
    }

    void OnDrawGizmos()
    {
        // In the editor, draws the four corner rays that UpdateMesh uses, recomputed on every call
        // from the current camera settings.
        Camera cam = GetComponent<Camera>();
        float distance = cam.nearClipPlane + this.distance;
        Ray ray = cam.ScreenPointToRay(new Vector3(0, 0, 0));
        Vector3 p0 = ray.origin + distance * ray.direction;

        Gizmos.color = Color.red;
        Gizmos.DrawLine(ray.origin, p0);
        ray = cam.ScreenPointToRay(new Vector3(0, cam.pixelHeight, 0));
        Vector3 p1 = ray.origin + distance * ray.direction;
        Gizmos.color = Color.red;
        Gizmos.DrawLine(ray.origin, p1);
        ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth, 0, 0));
        Vector3 p2 = ray.origin + distance * ray.direction;

        Gizmos.color = Color.red;
        Gizmos.DrawLine(ray.origin, p2);
        ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth, cam.pixelHeight, 0));
        Vector3 p3 = ray.origin + distance * ray.direction;

        Gizmos.color = Color.red;
        Gizmos.DrawLine(ray.origin, p3);
    }
}
