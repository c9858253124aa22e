/*
 * Lowers the first GameDefine.DeactiveLength road cubes one by one, 0.15 s apart, and returns that
 * count to the caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Type1_MoveDown : MonoBehaviour
{
    public static Type1_MoveDown instance;
    int maxCol;

    void Awake()
    {
        instance = this;
    }

    public int MoveDownCubes()
    {
        StartCoroutine(Move());
        // StartCoroutine runs Move up to its first yield before returning, so maxCol is already
        // set here.
        return maxCol;
    }

    IEnumerator Move()
    {
        maxCol = GameDefine.DeactiveLength;
        CubeUnit[] listCube = PreloadScene.Instance.roadCtr.GetRoads(maxCol);
        for (int i = 0; i < maxCol; ++i) {
            yield return new WaitForSeconds(0.15f);
            Vector3 to = listCube[i].DownPosition();
            listCube[i].StartMove(to, 7.5f, isReachTop: false, isCall: false, isSmoothing: false);
        }
    }
}
