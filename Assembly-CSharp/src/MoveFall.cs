/*
 * Drives the FALL movement: a pattern's columns are handled one by one, 0.1 s apart, stopping
 * early once MainState leaves Play. For each column the road's base cube is moved to the first
 * height, and every further cube is taken from the box pool above its target and dropped into
 * place. Both Move overloads only decide which columns carry a gem, either from fixed gem
 * locations or from a bool sequence, and they share MoveColumn for the motion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveFall : IPatternMovement
{

    /// <summary>
    /// Extra height above its target at which each pooled cube spawns; with bonusY 5, a cube aimed
    /// at height 2 starts at height 7.
    /// </summary>
    public int bonusY = 5;

    public Pattern.MoveType Type
    {
        get
        {
            return Pattern.MoveType.FALL;
        }
    }

    public IEnumerator Move(Pattern pattern, CubeUnit[] roads, int gems)
    {
        int length = pattern.Column;
        List<IntPair> gemLocations = pattern.FindGemLocations(gems);

        for (int i = 0; i < length; ++i) {
            yield return new WaitForSeconds(0.1f);
            if (MainState.state != MainState.State.Play) {
                break;
            }

            List<int> column = pattern.GetColumn(i);
            // FindLocation gives -1 when column i has no gem, and then no gem location is passed
            // on.
            int gi = Pattern.FindLocation(gemLocations, i);
            MoveColumn(column, roads[i], gi != -1, gi != -1 ? gemLocations[gi] : null);
        }
    }

    public IEnumerator Move(Pattern pattern, CubeUnit[] roads, bool[] gemSequence)
    {
        int length = pattern.Column;
        List<int> indices = pattern.PossibleGemIndices;

        int gemIndex = 0;
        for (int i = 0; i < length; ++i)
        {
            yield return new WaitForSeconds(0.1f);
            if (MainState.state != MainState.State.Play) {
                break;
            }

            List<int> column = pattern.GetColumn(i);
            bool withGem = false;
            if (indices.Contains(i)) {
                // One sequence entry is used per eligible column, in column order. For example,
                // eligible columns 1 and 3 with sequence [false, true] put a gem only on column 3,
                // and a sequence that runs short leaves later columns without one.
                withGem = gemIndex < gemSequence.Length && gemSequence[gemIndex];
                gemIndex += 1;
            }

            MoveColumn(column, roads[i], withGem);
        }
    }

    private void MoveColumn(List<int> column, CubeUnit cubeUnitMain, bool withGem, IntPair gemPos = null)
    {
        // An empty column sends the base cube 5 units down, and that cube still carries the gem
        // flag.
        if (column.Count == 0)
        {
            Vector3 pos = cubeUnitMain.UpdatePos(new Vector3(0, -5, 0));
            cubeUnitMain.StartMove(pos, 7, isReachTop: false, withGem: withGem, gemLocation: gemPos, isSmoothing: false);
        }
        else
        {
            Vector3 mainPos = cubeUnitMain.Position;
            
            for (int y = 0; y < column.Count; ++y)
            {
                Vector3 pos;
                CubeUnit obj;
                float speed;

                if (y == 0) {
                    int yValue = column[y];
                    pos = cubeUnitMain.UpdatePos(new Vector3(0, yValue, 0));
                    obj = cubeUnitMain;
                    speed = 7;
                } else  {
                    int yValue = column[y];
                    pos = mainPos + new Vector3(0, yValue, 0);
                    Vector3 posFrom = new Vector3(pos.x, pos.y + bonusY, pos.z);
                    GameObject go = PreloadScene.Instance.boxSG.GetBox(posFrom, cubeUnitMain.index);
                    obj = go.GetComponent<CubeUnit>();

                    speed = 15;
                }

                // Only the last cube of the column carries the gem.
                obj.StartMove(pos, speed, isReachTop: false, withGem: withGem && y == column.Count - 1, gemLocation: gemPos, isSmoothing: false);

            }
        }
    }
}
