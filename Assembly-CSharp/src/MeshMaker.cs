/*
 * Builds four tapered box meshes and passes them together to PreloadScene.Instance.SetCubeMesh.
 * MakeCube builds cubeMesh1, then calls MakeCube01, MakeCube02 and finally MakeCube2, which does
 * the handoff, so all four fields are set before it. MakeCube01 and MakeCube02 share one body and
 * differ only because their halved widths arrive in opposite order, which reverses the taper. Each
 * corner is repeated once per triangle touching it, so every triangle owns its vertices and
 * RecalculateNormals gives flat faces.
 */
using UnityEngine;

public class MeshMaker : MonoBehaviour {

    public Material cubeMat;

    /// <summary>
    /// Read only by the cut-corner builders: x pulls topRight inward, y lowers topDownRight, and z
    /// pulls topDownLeft back and scales roundZ.
    /// </summary>
    public float x;
    public float y;
    public float z;

    Mesh cubeMesh01;
    Mesh cubeMesh02;

    Mesh cubeMesh1;
    Mesh cubeMesh2;

    /// <summary>
    /// scale and scaleIn are the full widths of the back face at z = -0.5 and the front face at z =
    /// 0.5; height and depth are always 1.
    /// </summary>
    public void MakeCube(float scale, float scaleIn)
    {
        // Side-wall lean from the unhalved widths: across the depth of 1 the half-width changes by
        // 0.5*(scale-scaleIn). Example: scale 2 and scaleIn 1 give atan(0.5) ≈ 0.464 rad and sin ≈
        // 0.447, so roundZ ≈ 0.447*z.
        float angle = Mathf.Atan(0.5f*(scale-scaleIn));

        float roundZ = z * Mathf.Sin(angle);

        // Halve to half-widths because corners sit at ±half-width about x = 0: widths 2 and 1 put
        // the back corners at x = ±1 and the front at ±0.5. The helpers receive these values and
        // do not halve again.
        scale *= 0.5f;
        scaleIn *= 0.5f;

        Mesh cubeMesh = new Mesh();

        // Each RandomZOffset call draws a fresh 0.01–0.04 offset, so every corner drifts forward by its own
        // amount and no two cubes match.
        Vector3 topLeft = new Vector3(-scaleIn, 0.5f, 0.5f + RandomZOffset);
        // These three points replace the front-right top corner, each moved by x, y or z, which
        // cuts that corner off; with x, y and z at zero they coincide at (scaleIn, 0.5, 0.5) apart
        // from their random offsets.
        Vector3 topRight = new Vector3(scaleIn - x, 0.5f, 0.5f + RandomZOffset);
        Vector3 topDownRight = new Vector3(scaleIn, 0.5f - y, 0.5f + RandomZOffset);
        Vector3 topDownLeft = new Vector3(scaleIn + roundZ, 0.5f, 0.5f - z + RandomZOffset);

        Vector3 topBackRight = new Vector3(scale, 0.5f, -0.5f + RandomZOffset);
        Vector3 topBackLeft = new Vector3(-scale, 0.5f, -0.5f + RandomZOffset);

        //down layout
        Vector3 downBackLeft = new Vector3(-scale, -0.5f, -0.5f + RandomZOffset);
        Vector3 downFrontLeft = new Vector3(-scaleIn, -0.5f, 0.5f + RandomZOffset);

        Vector3 downFrontRight = new Vector3(scaleIn, -0.5f, 0.5f + RandomZOffset);
        Vector3 downBackRight = new Vector3(scale, -0.5f, -0.5f + RandomZOffset);

        // 48 entries; copies of a corner reuse one Vector3, so they share its random offset and
        // stay welded while keeping separate normals.
        cubeMesh.vertices = new Vector3[]{

            topLeft, topLeft, topLeft, topLeft,
            topRight, topRight, topRight, topRight,
            topDownRight, topDownRight, topDownRight, topDownRight,
            topDownLeft, topDownLeft, topDownLeft, topDownLeft,
            topBackRight, topBackRight, topBackRight,
            topBackLeft, topBackLeft, topBackLeft, topBackLeft, topBackLeft, topBackLeft,
            downBackLeft, downBackLeft, downBackLeft, downBackLeft, downBackLeft,
            downFrontLeft, downFrontLeft, downFrontLeft, downFrontLeft, downFrontLeft,
            downFrontRight, downFrontRight, downFrontRight, downFrontRight,
            downBackRight, downBackRight, downBackRight, downBackRight, downBackRight, downBackRight,

            // base down
            topRight, topDownRight, topDownLeft
        };
        // 16 triangles, each index 0–47 used exactly once; the last, 45-46-47, covers the cut
        // corner. Reordering the vertex array means renumbering this list.
        cubeMesh.triangles = new int[] { 0, 4, 19, 20, 5, 12, 21, 13, 16, 1, 30, 6, 7, 31, 8, 9, 32, 35, 17, 14, 39, 40, 15, 10, 11, 36, 41, 2, 22, 25, 3, 26, 33, 27, 37, 34, 28, 42, 38, 23, 18, 43, 24, 44, 29, 45, 46, 47 };
        cubeMesh.RecalculateBounds();
        cubeMesh.RecalculateNormals();
        cubeMesh1 = cubeMesh;

        // Swapping the arguments for MakeCube02 and MakeCube2 makes their front the wider face:
        // with halved values 1 and 0.5, cubeMesh02 has half-width 1 at the front and 0.5 at the
        // back.
        MakeCube01(scale, scaleIn);
        MakeCube02(scaleIn, scale);
        MakeCube2(scaleIn, scale);
    }

    public void MakeCube01(float scale, float scaleIn)
    {
        Mesh cubeMesh = new Mesh();
        Vector3 topLeft = new Vector3(-scaleIn, 0.5f, 0.5f);
        Vector3 topRight = new Vector3(scaleIn, 0.5f, 0.5f);
        Vector3 topDownRight = new Vector3(scale, 0.5f, -0.5f);
        Vector3 topDownLeft = new Vector3(-scale, 0.5f, -0.5f);

        //down layout
        Vector3 downBackLeft = new Vector3(-scale, -0.5f, -0.5f);
        Vector3 downFrontLeft = new Vector3(-scaleIn, -0.5f, 0.5f);

        Vector3 downFrontRight = new Vector3(scaleIn, -0.5f, 0.5f);
        Vector3 downBackRight = new Vector3(scale, -0.5f, -0.5f);

        cubeMesh.vertices = new Vector3[]{
            topLeft, topLeft, topLeft, topLeft,
            topRight, topRight, topRight, topRight, topRight, topRight,
            topDownRight, topDownRight, topDownRight,
            topDownLeft, topDownLeft, topDownLeft, topDownLeft, topDownLeft,
            downBackLeft, downBackLeft, downBackLeft, downBackLeft, downBackLeft,
            downFrontLeft, downFrontLeft, downFrontLeft, downFrontLeft,
            downFrontRight, downFrontRight, downFrontRight, downFrontRight,
            downBackRight, downBackRight, downBackRight, downBackRight, downBackRight
        };
        cubeMesh.triangles = new int[] { 0, 4, 13, 14, 5, 10, 1, 23, 6, 24, 27, 7, 28, 31, 8, 32, 11, 9, 2, 18, 25, 3, 15, 19, 16, 12, 33, 17, 34, 20, 26, 21, 29, 22, 35, 30 };
        cubeMesh.RecalculateBounds();
        cubeMesh.RecalculateNormals();
        cubeMesh01 = cubeMesh;
    }

    public void MakeCube02(float scale, float scaleIn)
    {
        Mesh cubeMesh = new Mesh();
        Vector3 topLeft = new Vector3(-scaleIn, 0.5f, 0.5f);
        Vector3 topRight = new Vector3(scaleIn, 0.5f, 0.5f);
        Vector3 topDownRight = new Vector3(scale, 0.5f, -0.5f);
        Vector3 topDownLeft = new Vector3(-scale, 0.5f, -0.5f);

        //down layout
        Vector3 downBackLeft = new Vector3(-scale, -0.5f, -0.5f);
        Vector3 downFrontLeft = new Vector3(-scaleIn, -0.5f, 0.5f);

        Vector3 downFrontRight = new Vector3(scaleIn, -0.5f, 0.5f);
        Vector3 downBackRight = new Vector3(scale, -0.5f, -0.5f);

        cubeMesh.vertices = new Vector3[]{
            topLeft, topLeft, topLeft, topLeft,
            topRight, topRight, topRight, topRight, topRight, topRight,
            topDownRight, topDownRight, topDownRight,
            topDownLeft, topDownLeft, topDownLeft, topDownLeft, topDownLeft,
            downBackLeft, downBackLeft, downBackLeft, downBackLeft, downBackLeft,
            downFrontLeft, downFrontLeft, downFrontLeft, downFrontLeft,
            downFrontRight, downFrontRight, downFrontRight, downFrontRight,
            downBackRight, downBackRight, downBackRight, downBackRight, downBackRight
        };
        cubeMesh.triangles = new int[] { 0, 4, 13, 14, 5, 10, 1, 23, 6, 24, 27, 7, 28, 31, 8, 32, 11, 9, 2, 18, 25, 3, 15, 19, 16, 12, 33, 17, 34, 20, 26, 21, 29, 22, 35, 30 };
        cubeMesh.RecalculateBounds();
        cubeMesh.RecalculateNormals();
        cubeMesh02 = cubeMesh;
    }

    float RandomZOffset
    {
        get { return Random.Range(0.01f, 0.04f);}
    }

    /// <summary>
    /// Receives already-halved widths with the taper reversed and recomputes angle from them:
    /// arguments (0.5, 1) give atan(-0.25) ≈ -0.245 rad and sin ≈ -0.243, so roundZ is about
    /// -0.243*z, opposite in sign to cubeMesh1's.
    /// </summary>
    void MakeCube2(float scale, float scaleIn)
    {
        float angle = Mathf.Atan(0.5f * (scale - scaleIn));
        float roundZ = z * Mathf.Sin(angle);
        Mesh cubeMesh = new Mesh();

        Vector3 topLeft = new Vector3(-scaleIn, 0.5f, 0.5f + RandomZOffset);
        Vector3 topRight = new Vector3(scaleIn - x, 0.5f, 0.5f + RandomZOffset);
        Vector3 topDownRight = new Vector3(scaleIn, 0.5f- y, 0.5f + RandomZOffset);
        Vector3 topDownLeft = new Vector3(scaleIn + roundZ, 0.5f, 0.5f - z + RandomZOffset);

        Vector3 topBackRight = new Vector3(scale, 0.5f, -0.5f + RandomZOffset);
        Vector3 topBackLeft = new Vector3(-scale, 0.5f, -0.5f + RandomZOffset);

        //down layout
        Vector3 downBackLeft = new Vector3(-scale, -0.5f, -0.5f + RandomZOffset);
        Vector3 downFrontLeft = new Vector3(-scaleIn, -0.5f, 0.5f + RandomZOffset);

        Vector3 downFrontRight = new Vector3(scaleIn, -0.5f, 0.5f + RandomZOffset);
        Vector3 downBackRight = new Vector3(scale, -0.5f, -0.5f + RandomZOffset);

        cubeMesh.vertices = new Vector3[]{

            topLeft, topLeft, topLeft, topLeft,
            topRight, topRight, topRight, topRight,
            topDownRight, topDownRight, topDownRight, topDownRight,
            topDownLeft, topDownLeft, topDownLeft, topDownLeft,
            topBackRight, topBackRight, topBackRight,
            topBackLeft, topBackLeft, topBackLeft, topBackLeft, topBackLeft, topBackLeft,
            downBackLeft, downBackLeft, downBackLeft, downBackLeft, downBackLeft,
            downFrontLeft, downFrontLeft, downFrontLeft, downFrontLeft, downFrontLeft,
            downFrontRight, downFrontRight, downFrontRight, downFrontRight,
            downBackRight, downBackRight, downBackRight, downBackRight, downBackRight, downBackRight,
            
            // base down
            topRight, topDownRight, topDownLeft
        };
        cubeMesh.triangles = new int[] { 0, 4, 19, 20, 5, 12, 21, 13, 16, 1, 30, 6, 7, 31, 8, 9, 32, 35, 17, 14, 39, 40, 15, 10, 11, 36, 41, 2, 22, 25, 3, 26, 33, 27, 37, 34, 28, 42, 38, 23, 18, 43, 24, 44, 29, 45, 46, 47 };
        cubeMesh.RecalculateBounds();
        cubeMesh.RecalculateNormals();
        cubeMesh2 = cubeMesh;

        // MakeCube calls this builder last, so cubeMesh1, cubeMesh01 and cubeMesh02 are already
        // assigned by now.
        PreloadScene.Instance.SetCubeMesh(cubeMesh01, cubeMesh02, cubeMesh1, cubeMesh2);
    }
}
