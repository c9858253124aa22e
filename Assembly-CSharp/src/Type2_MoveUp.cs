/*
 * Raises the road cubes of a pattern chosen from the current score, column by column at 0.1 s
 * intervals, stopping early when MainState leaves Play. MoveUpCubes starts the coroutine and
 * returns the column count at once. For each column, the road cube moves to the first height, and
 * one pooled box per further height is fetched at the road cube's position and moved up by its
 * offset, all at speed 7. When callGem is set, the top cube of a single random column is flagged
 * to call the gem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Type2_MoveUp : MonoBehaviour
{
    public static Type2_MoveUp instance;

    void Awake()
    {
        instance = this;
    }

    public int MoveUpCubes(bool callGem)
    {
        Pattern pattern = PatternStrategy.Instance.GetPattern(MainMenuCtrl.scoreValue);
        StartCoroutine(Move(callGem, pattern));
        return pattern.Column;
    }    

    IEnumerator Move(bool callGem, Pattern pattern)
    {
        int length = pattern.Column;

        CubeUnit[] listCube = PreloadScene.Instance.roadCtr.GetRoads(length);

        // -1 means no column is chosen. Otherwise one column in [0, length) is picked to receive
        // the gem.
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
        // An empty column sends the road cube 5 units down and never flags the gem, even for the
        // chosen column.
        if (listY.Count == 0)
        {
            Vector3 pos = cubeUnitMain.UpdatePos(new Vector3(0, -5, 0));
            cubeUnitMain.StartMove(pos, 7, isReachTop: false, isCall: false, isSmoothing: false);

        }
        else
        {
            // Read before the road cube's UpdatePos call; every pooled box of this column is
            // fetched at this position.
            Vector3 mainPos = cubeUnitMain.Position;
            for (int y = 0; y < listY.Count; ++y)
            {
                if (y == 0)
                {
                    int yValue = listY[y];
                    Vector3 pos = cubeUnitMain.UpdatePos(new Vector3(0, yValue, 0));
                    bool callGem;
                    // Only the last entry carries the flag. With column [2], the road cube itself
                    // calls the gem; with [0, 3], only the pooled box at 3 does.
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
                    GameObject go = PreloadScene.Instance.boxSG.GetBox(mainPos, cubeUnitMain.index);
                    CubeUnit obj = go.GetComponent<CubeUnit>();

                    int yValue = listY[y];
                    // The offset goes through the box's own UpdatePos, whereas the fall and
                    // slide-in movements add it to mainPos.
                    Vector3 pos = obj.UpdatePos(new Vector3(0, yValue, 0));
                    bool callGem;
                    if (isCall && y == listY.Count - 1)
                    {
                        callGem = true;
                    }
                    else
                    {
                        callGem = false;
                    }
                    obj.StartMove(pos, 7, isReachTop: false, isCall: callGem, isSmoothing: false);
                }
            }
        }
    }

    /// <summary>
    /// Returns the true rows of one column in ascending order. length is not used.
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
    /// Scans from row 0 and returns the first true row, or -5 when the column has none; for
    /// example, rows 2 and 4 set give 2.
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
