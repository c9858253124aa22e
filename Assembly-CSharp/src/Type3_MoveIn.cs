/*
 * Slides a pattern's cubes in from the side, column by column at 0.1 s intervals, stopping once
 * MainState leaves Play. Move(Pattern, bool), and the obsolete MoveUpCubes that takes the pattern
 * from the current score, start the coroutine and return the column count immediately. In each
 * column the road cube moves to the first height at speed 7. Each further height gets a pooled box
 * spawned out along the road cube's Direction, which slides to its place at speed 11. When callGem
 * is set, the top cube of one random column is flagged to call the gem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Type3_MoveIn : MonoBehaviour
{
    public static Type3_MoveIn instance;

    void Awake()
    {
        instance = this;
    }

    [System.Obsolete("Use Move (Pattern pattern, bool callGem) instead")]
    public int MoveUpCubes(bool callGem)
    {
        Pattern pattern = PatternStrategy.Instance.GetPattern(MainMenuCtrl.scoreValue);
        StartCoroutine(Move(callGem, pattern));
        return pattern.Column;
    }

    public int Move(Pattern pattern, bool callGem)
    {
        // Resolves to the private coroutine because its parameter order (bool, Pattern) differs
        // from this public overload.
        StartCoroutine(Move(callGem, pattern));
        return pattern.Column;
    }

    IEnumerator Move(bool callGem, Pattern pattern)
    {
        int length = pattern.Column;

        CubeUnit[] listCube = PreloadScene.Instance.roadCtr.GetRoads(length);

        // -1 means no gem. Otherwise a single random column in [0, length) gets it.
        int indexCall = -1;
        if (callGem)
        {
            indexCall = UnityEngine.Random.Range(0, length);
        }

        for (int i = 0; i < length; ++i)
        {
            yield return new WaitForSeconds(0.1f);
            if (MainState.state != MainState.State.Play)
            {
                break;
            }
            List<int> listY = pattern.GetColumn(i);
            bool isCall;
            if (i == indexCall)
            {
                isCall = true;
            }
            else
            {
                isCall = false;
            }
            MovePattern(listY, listCube[i], isCall);
        }
    }

    void MovePattern(List<int> listY, CubeUnit cubeUnitMain, bool isCall)
    {
        // An empty column lowers the road cube 5 units and never flags the gem, even for the
        // chosen column.
        if (listY.Count == 0)
        {
            Vector3 pos = cubeUnitMain.UpdatePos(new Vector3(0, -5, 0));
            cubeUnitMain.StartMove(pos, 7.0f, isReachTop: false, isCall: false, isSmoothing: false);

        }
        else
        {
            Vector3 mainPos = cubeUnitMain.Position;
            Vector3 direction = cubeUnitMain.Direction;
            for (int y = 0; y < listY.Count; ++y)
            {
                // Unlike MoveIn, the road cube is always given a move to the first height, even
                // when that height is 0.
                if (y == 0)
                {
                    int yValue = listY[y];
                    Vector3 pos = cubeUnitMain.UpdatePos(new Vector3(0, yValue, 0));
                    bool callGem;
                    // Only the last height carries the flag; with a single height, the road cube
                    // itself calls the gem.
                    if (isCall && y == listY.Count - 1)
                    {
                        callGem = true;
                    }
                    else
                    {
                        callGem = false;
                    }
                    cubeUnitMain.StartMove(pos, 7, isReachTop: false, isCall: callGem, isSmoothing: false);
                }
                else
                {
                    int yValue = listY[y];
                    Vector3 pos = mainPos + new Vector3(0, yValue, 0);
                    // The horizontal start is direction * 15 itself, not relative to mainPos, and
                    // the height equals the target height, so the box moves only sideways. For
                    // example, direction (0,0,1), mainPos (2,1,4) and yValue 3 give a start of
                    // (0,4,15) and a target of (2,4,4).
                    Vector3 posFrom = direction * 15 + new Vector3(0, yValue + mainPos.y, 0);
                    GameObject go = PreloadScene.Instance.boxSG.GetBox(posFrom, cubeUnitMain.index);
                    CubeUnit obj = go.GetComponent<CubeUnit>();
                    bool callGem;
                    if (isCall && y == listY.Count - 1)
                    {
                        callGem = true;
                    }
                    else
                    {
                        callGem = false;
                    }
                    obj.StartMove(pos, 11, isReachTop: false, isCall: callGem, isSmoothing: false);
                }
            }
        }
    }

    /// <summary>
    /// Lists the true rows of one column in ascending order. length is not used.
    /// </summary>
    List<int> GetListY(int col, bool[,] arrayRoadCopy, int maxRowCopy, int length)
    {
        List<int> listY = new List<int>();
        for (int row = 0; row < maxRowCopy; row++)
        {
            bool isPoint = arrayRoadCopy[row, col];
            if (isPoint)
            {
                listY.Add(row);
            }
        }

        return listY;
    }

    /// <summary>
    /// Returns the first true row found from row 0 upward, or -5 if the column has none.
    /// </summary>
    int GetMaxY(int col, bool[,] arrayRoadCopy, int maxRowCopy, int length)
    {
        for (int row = 0; row < maxRowCopy; row++)
        {
            bool isPoint = arrayRoadCopy[row, col];
            if (isPoint)
            {
                return row;
            }
        }
        return -5;
    }
}
