/*
 * Raises each column of a pattern into place, one column every 0.1 s, while the game stays in
 * Play. Both Move coroutines walk the columns in order and hand each one, with its road cube and a
 * gem flag, to MoveColumn. The int overload takes gem columns and positions from FindGemLocations.
 * The bool[] overload reads its flags from PossibleGemIndices. MoveColumn lifts the road cube to
 * the first row and spawns one box per further row, all at speed 7.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveUp : IPatternMovement
{
    public Pattern.MoveType Type
    {
        get
        {
            return Pattern.MoveType.UP;
        }
    }

    public IEnumerator Move(Pattern pattern, CubeUnit[] roads, int gems)
    {
        int length = pattern.Column;
        List<IntPair> gemLocations = pattern.FindGemLocations(gems);

        for (int i = 0; i < length; ++i)
        {
            // The wait comes before each column, so even column 0 starts after 0.1 s.
            yield return new WaitForSeconds(0.1f);
            if (MainState.state != MainState.State.Play)
            {
                // Leaving Play ends the loop, so the remaining columns are not moved.
                break;
            }

            List<int> column = pattern.GetColumn(i);
            // A result of -1 means this column has no gem, and MoveColumn then gets no position.
            int gi = Pattern.FindLocation(gemLocations, i);
            MoveColumn(column, roads[i], gi != -1, gi != -1 ? gemLocations[gi] : null);
        }
    }

    public IEnumerator Move(Pattern pattern, CubeUnit[] roads, bool[] gemSequence)
    {
        int length = pattern.Column;
        List<int> indices = pattern.PossibleGemIndices;

        int gemIndex = 0;
        for (int i = 0; i < length; ++i) {
            yield return new WaitForSeconds(0.1f);
            if (MainState.state != MainState.State.Play)
            {
                break;
            }

            List<int> column = pattern.GetColumn(i);
            bool withGem = false;
            // Sequence entries are used only at PossibleGemIndices columns, one per column in
            // order. Missing entries mean no gem.
            if (indices.Contains(i)) {
                withGem = gemIndex < gemSequence.Length && gemSequence[gemIndex];
                gemIndex += 1;
            }

            MoveColumn(column, roads[i], withGem);
        }
    }

    private void MoveColumn(List<int> column, CubeUnit cubeUnitMain, bool withGem, IntPair gemPos = null)
    {
        // For moving up
        if (column.Count == 0)
        {
            // With no rows, the road cube is moved by a -5 offset and carries the gem flag itself.
            Vector3 pos = cubeUnitMain.UpdatePos(new Vector3(0, -5, 0));
            cubeUnitMain.StartMove(pos, 7, isReachTop: false, withGem: withGem, gemLocation: gemPos, isSmoothing: false);
        }
        else
        {
            // Read before the loop, so every extra cube spawns at the base cube's position as
            // first read and then rises by its own row value.
            Vector3 mainPos = cubeUnitMain.Position;
            for (int y = 0; y < column.Count; ++y)
            {
                if (y == 0) {
                    int yValue = column[y];
                    Vector3 pos = cubeUnitMain.UpdatePos(new Vector3(0, yValue, 0));
                    // The gem is placed only when this cube holds the column's last row.
                    cubeUnitMain.StartMove(pos, 7, isReachTop: false, withGem: withGem && y == column.Count - 1, gemLocation: gemPos, isSmoothing: false);
                }
                else
                {
                    // Each extra box is taken from the pool at the road cube's position and this
                    // road's index.
                    GameObject go = PreloadScene.Instance.boxSG.GetBox(mainPos, cubeUnitMain.index);
                    CubeUnit obj = go.GetComponent<CubeUnit>();

                    int yValue = column[y];
                    Vector3 pos = obj.UpdatePos(new Vector3(0, yValue, 0));
                    obj.StartMove(pos, 7, isReachTop: false, withGem: withGem && y == column.Count - 1, gemLocation: gemPos, isSmoothing: false);
                }
            }
        }
    }
}
