/*
 * Pools cube GameObjects for a ring of columns. listBox holds idle cubes, and listBoxUsing holds
 * the cubes currently placed in each column. GetBox reuses the last idle cube or creates one from
 * one of two prefabs, turns it toward the origin and records it under its column. SetBox parks a
 * cube far below the play area and returns it to the pool. ResetListBox sends every placed cube
 * back to the pool, while MoveColumnDown sets a column's cubes moving and drops them from tracking
 * without pooling them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxSetGet : MonoBehaviour
{
    public GameObject cubeUnit1;
    public GameObject cubeUnit2;

    public List<GameObject> listBox;
    /// <summary>
    /// One list per column. The array is only created in Start, so the other methods need Start to
    /// have run and a column index below cubeNumber.
    /// </summary>
    public List<GameObject>[] listBoxUsing;

    Vector3 posUnUse;

    // Use this for initialization
    void Start()
    {
        // Idle cubes are parked at (0, -100, 0).
        posUnUse = Vector3.down * 100;
        listBoxUsing = new List<GameObject>[PreloadScene.Instance.circleCreaterScript.cubeNumber];
        for (int i = 0; i < listBoxUsing.Length; i++)
        {
            listBoxUsing[i] = new List<GameObject>();
        }
    }

    public void ResetListBox()
    {
        for (int index = 0; index < listBoxUsing.Length; index++)
        {
            if (listBoxUsing[index].Count > 0)
            {
                for (int i = 0; i < listBoxUsing[index].Count; i++)
                {
                    CubeUnit cubeUnit = listBoxUsing[index][i].GetComponent<CubeUnit>();
                    cubeUnit.StopMove();
                    cubeUnit.ResetGem();

                    // SetBox only parks and pools the cube. The column list is cleared after the
                    // loop, because removing entries inside it would shift the indices being
                    // walked.
                    SetBox(cubeUnit.gameObject);
                }

                listBoxUsing[index].Clear();
            }
        }
    }

    public void MoveColumnDown(int index)
    {
        if (listBoxUsing[index].Count > 0)
        {
            for (int i = 0; i < listBoxUsing[index].Count; i++)
            {
                CubeUnit cubeUnit = listBoxUsing[index][i].GetComponent<CubeUnit>();
                Vector3 des = cubeUnit.DownPosition();
                cubeUnit.StartMove(des, 7.5f, false,false,true);
                cubeUnit.MoveGem();
               
            }
            // These cubes are not added to listBox, so after this call neither list tracks them.
            listBoxUsing[index].Clear();
        }
    }

    public GameObject GetBox(Vector3 pos, int index)
    {
        GameObject thisBox;
        if (listBox.Count == 0)
        {
            // With no idle cube, each prefab has an even chance, and the new cube has a further
            // even chance of a 180-degree flip about its own z axis.
            if (Random.value > 0.5f)
            {
                thisBox = Instantiate(cubeUnit1);
                DontDestroyOnLoad(thisBox);
                thisBox.transform.position = VecY(pos);
                thisBox.transform.LookAt(Vector3.zero);
                if (Random.value > 0.5f)
                {
                    thisBox.transform.Rotate(new Vector3(0, 0, 180), Space.Self);
                }

                thisBox.GetComponent<CubeUnit>().isType1 = true;
            }
            else
            {
                thisBox = Instantiate(cubeUnit2);
                DontDestroyOnLoad(thisBox);
                thisBox.transform.position = VecY(pos);
                thisBox.transform.LookAt(Vector3.zero);
                if (Random.value > 0.5f)
                {
                    thisBox.transform.Rotate(new Vector3(0, 0, 180), Space.Self);
                }
                // Second-prefab cubes are also turned 180 degrees about y. isType1 records the
                // prefab so a reused cube gets the same treatment.
                thisBox.transform.Rotate(new Vector3(0, 180, 0), Space.Self);
                thisBox.GetComponent<CubeUnit>().isType1 = false;
            }
        }
        else
        {
            thisBox = listBox[listBox.Count - 1];
            listBox.RemoveAt(listBox.Count - 1);
            thisBox.transform.position = VecY(pos);
            // Zeroing the angles first keeps rotations from an earlier use from stacking onto the
            // new LookAt and flips.
            thisBox.transform.eulerAngles = Vector3.zero;
            thisBox.transform.LookAt(Vector3.zero);
            if (thisBox.GetComponent<CubeUnit>().isType1)
            {
                if (Random.value > 0.5f)
                {
                    thisBox.transform.Rotate(new Vector3(0, 0, 180), Space.Self);
                }
            }
            else
            {
                if (Random.value > 0.5f)
                {
                    thisBox.transform.Rotate(new Vector3(0, 0, 180), Space.Self);
                }
                thisBox.transform.Rotate(new Vector3(0, 180, 0), Space.Self);
            }
        }
        // LookAt above used the position flattened to y = 0 by VecY, but the cube ends up at pos
        // unchanged, including its y.
        thisBox.transform.position = pos;
        listBoxUsing[index].Add(thisBox);
        return thisBox;
    }

    public void SetBox(GameObject box)
    {
        box.transform.position = posUnUse;
        listBox.Add(box);
    }

    Vector3 VecY(Vector3 vec)
    {
        return new Vector3(vec.x, 0, vec.z);
    }
}
