/*
 * Drives the IN movement: a pattern's columns are processed one at a time, 0.1 s apart, stopping
 * once MainState leaves Play. Cubes for a column are taken from the box pool at a point along the
 * road cube's Direction and slide to their heights above it at speed 11. The road cube itself is
 * lowered unless the column starts at height 0. The two Move overloads differ only in how they
 * choose gem columns: from fixed locations or from a bool sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveIn : IPatternMovement
{
    public Pattern.MoveType Type
    {
        get
        {
            return Pattern.MoveType.IN;
        }
    }

    public IEnumerator Move(Pattern pattern, CubeUnit[] roads, int gems)
    {
        int columns = pattern.Column;
        List<IntPair> gemLocations = pattern.FindGemLocations(gems);

        for (int i = 0; i < columns; ++i)
        {
            yield return new WaitForSeconds(0.1f);
            if (MainState.state != MainState.State.Play)
            {
                break;
            }

            List<int> column = pattern.GetColumn(i);
            int gi = Pattern.FindLocation(gemLocations, i);
            MoveColumn(column, roads[i], gi != -1, gi != -1 ? gemLocations[gi] : null);
        }
    }

    public IEnumerator Move(Pattern pattern, CubeUnit[] roads, bool[] gemSequence)
    {
        int columns = pattern.Column;
        List<int> indices = pattern.PossibleGemIndices;

        int gemIndex = 0;
        for (int i = 0; i < columns; ++i)
        {
            yield return new WaitForSeconds(0.1f);
            if (MainState.state != MainState.State.Play)
            {
                break;
            }

            List<int> column = pattern.GetColumn(i);
            bool withGem = false;
            if (indices.Contains(i))
            {
                withGem = gemIndex < gemSequence.Length && gemSequence[gemIndex];
                gemIndex += 1;
            }

            MoveColumn(column, roads[i], withGem);
        }
    }

    void MoveColumn(List<int> column, CubeUnit cubeUnitMain, bool withGem, IntPair gemPos = null) {
        // For moving in. The lowered base cube takes the gem only when no cube slides in above it.
        if (column.Count == 0 || column[0] != 0)
        {
            Vector3 pos = cubeUnitMain.UpdatePos(new Vector3(0, -5, 0));
            cubeUnitMain.StartMove(pos, 7.0f, isReachTop: false, withGem: withGem && column.Count == 0, gemLocation: gemPos, isSmoothing: false);
        }

        // For both moving in and out
        Vector3 mainPos = cubeUnitMain.Position;
        Vector3 direction = cubeUnitMain.Direction;
        for (int y = 0; y < column.Count; ++y)
        {
            // A column that starts at 0 leaves the base cube where it is. With column [0] alone,
            // nothing moves and no cube gets the gem.
            if (y == 0 && column[0] == 0)
            {
                continue;
            }

            int yValue = column[y];
            
            Vector3 pos = mainPos + new Vector3(0, yValue, 0);
            // The horizontal start is direction * 15 itself, not offset from mainPos. With
            // direction (1,0,0), mainPos (3,0,2) and yValue 2, the cube slides from (15,2,0) to
            // (3,2,2).
            Vector3 posFrom = direction * 15 + new Vector3(0, yValue + mainPos.y, 0);
            GameObject go = PreloadScene.Instance.boxSG.GetBox(posFrom, cubeUnitMain.index);
            CubeUnit obj = go.GetComponent<CubeUnit>();
            obj.StartMove(pos, 11, isReachTop: false, withGem: withGem && y == column.Count - 1, gemLocation: gemPos, isSmoothing: false);
        }
    }
}
