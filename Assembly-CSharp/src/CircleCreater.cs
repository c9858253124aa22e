/*
 * Builds a ring of cube units around the world origin. Awake derives the angle step and two edge
 * widths from cubeNumber and R, has meshMaker build a cube from those widths, and then sets up the
 * two template objects with meshes taken from PreloadScene. InstantCube then clones one random
 * template per slot under a given parent. Awake must run before InstantCube so the templates have
 * their meshes, material and colliders.
 */
using UnityEngine;

public class CircleCreater : MonoBehaviour
{
    public int cubeNumber;
    public float R;
    public float degree;
    public Material cubeMat;
    public float far;
    public float near;
    public MeshMaker meshMaker;

    public GameObject cubeUnit1;
    public GameObject cubeUnit2;

    private void Awake()
    {
        // Half of each slot's angle, since slots are spaced 2 * degree apart. For example,
        // cubeNumber 36 gives 5, so 36 slots step 10 degrees and fill 360.
        degree = 180f / cubeNumber;
        // Side length of a regular cubeNumber-gon whose sides are R from the centre; near uses R -
        // 1, so each unit spans one unit of depth.
        far = 2 * Mathf.Tan(degree * Mathf.Deg2Rad) * R;
        near = 2 * Mathf.Tan(degree * Mathf.Deg2Rad) * (R - 1f);
        meshMaker.MakeCube(far, near);

        SettingCubeUnit();
    }

    public void InstantCube(Transform roadControl)
    {
        for (int i = 0; i < cubeNumber; i++)
        {
            SetPosCube(i, roadControl);
        }
         
    }

    /// <summary>
    /// Gives both templates the shared material and a unit box collider centred on the object,
    /// which every clone made in SetPosCube inherits.
    /// </summary>
    private void SettingCubeUnit()
    {
        cubeUnit1.GetComponent<MeshFilter>().mesh = PreloadScene.Instance.GetCubeMesh1;
        cubeUnit1.GetComponent<MeshRenderer>().material = cubeMat;
        
        var box1 = cubeUnit1.GetComponent<BoxCollider>();
        box1.center = Vector3.zero;
        box1.size = new Vector3(1, 1, 1);
        

        cubeUnit2.GetComponent<MeshFilter>().mesh = PreloadScene.Instance.GetCubeMesh2;
        cubeUnit2.GetComponent<MeshRenderer>().material = cubeMat;

        var box2 = cubeUnit2.GetComponent<BoxCollider>();
        box2.center = Vector3.zero;
        box2.size = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Picks a template with even odds, places it at slot i's angle at radius R - 0.5 (the middle
    /// of the ring's thickness), and faces it toward the origin. It then has a 50% chance of
    /// flipping it 180 degrees about its own forward axis.
    /// </summary>
    void SetPosCube(int i, Transform roadControl)
    {
        if (Random.value > 0.5f)
        {
            var cube = Instantiate(cubeUnit1);
            cube.transform.SetParent(roadControl);

            Vector3 pos = Quaternion.Euler(0, i * 2 * degree, 0) * ((R - 0.5f) * Vector3.forward);
            // World position, so the parent set just before does not shift the placement.
            cube.transform.position = pos;
            cube.transform.LookAt(Vector3.zero);
            if (Random.value > 0.5f)
            {
                cube.transform.Rotate(new Vector3(0, 0, 180f), Space.Self);
            }

            cube.GetComponent<CubeUnit>().index = i;
            cube.name = i.ToString();
        }
        else
        {

            var cube = Instantiate(cubeUnit2);
            cube.transform.SetParent(roadControl);

            Vector3 pos = Quaternion.Euler(0, i * 2 * degree, 0) * ((R - 0.5f) * Vector3.forward);
            cube.transform.position = pos;
            cube.transform.LookAt(Vector3.zero);
            if (Random.value > 0.5f)
            {
                cube.transform.Rotate(new Vector3(0, 0, 180f), Space.Self);
            }

            // Only the second template is also turned around its local up axis, so it faces away
            // from the centre.
            cube.transform.Rotate(new Vector3(0, 180f, 0), Space.Self);

            // The index and name both record the slot number i.
            cube.GetComponent<CubeUnit>().index = i;
            cube.name = i.ToString();
        }
    }
}
