/*
 * Lowers a pattern's road cubes one column at a time, 0.15 s apart, each to its DownPosition at
 * speed 7.5. No cube is ever given a gem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveDown : IPatternMovement
{
    public Pattern.MoveType Type
    {
        get
        {
            return Pattern.MoveType.DOWN;
        }
    }

    public IEnumerator Move(Pattern pattern, CubeUnit[] roads, int gems)
    {
        int maxCol = pattern.Column;
        for (int i = 0; i < maxCol; ++i) {
            yield return new WaitForSeconds(0.15f);
            Vector3 to = roads[i].DownPosition();
            roads[i].StartMove(to, 7.5f, isReachTop: false, isCall: false, isSmoothing: false);
        }
    }

    public IEnumerator Move(Pattern pattern, CubeUnit[] roads, bool[] gemSequence)
    {
        // Forwards with a gem count of 0, so gemSequence has no effect on the result.
        return Move(pattern, roads, 0);
    }
}
