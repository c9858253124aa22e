/*
 * Drives a closed ring of cube children that the player runs along. It tracks the cube the player
 * is heading for, lowers cubes behind the player and raises cubes far ahead. Indices count down as
 * the player advances and wrap through RotateIndex. When enemy calls are on and the state is not
 * WarmUp, reaching pointCallEnemy asks PatternStrategy for a pattern and moves the chosen cubes.
 * It then advances maxIndex and queues score points, which CheckScore turns into ON_EARN_SCORE
 * events. SetPlayer and Reset must run before Update, because player and pointScore are set only
 * there.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadControler : MonoBehaviour
{
    public int childCount;
    public int index;
    /// <summary>
    /// The next pattern takes the cubes just past this index in the direction of travel (maxIndex -
    /// 1 and lower, wrapping).
    /// </summary>
    public int maxIndex;
    /// <summary>
    /// When the player reaches this index, the next pattern is requested. SetPointCallEnemy keeps
    /// it distantCallEnemy steps before maxIndex.
    /// </summary>
    public int pointCallEnemy;
    public int distantCallEnemy;

    public CubeUnit[] listCubeUnit;
    public bool isGameover;
    private bool isCallEnemy;
    private List<int> pointScore;
    /// <summary>
    /// These hold the inspector values captured in SetChildList, so Reset can restore them.
    /// </summary>
    private int maxIndexSave;
    private int pointCallEnemySave;
    private int distantCallEnemySave;

    private Transform[] listChild;
    private Transform player;
   
    private void Awake()
    {
        PreloadScene.Instance.circleCreaterScript.InstantCube(transform);
        // The count is read only after InstantCube(transform) returns, so it covers the children
        // present at that point.
        childCount = transform.childCount;
        SetChildList();
    }

    public void SetPlayer(Transform playerTran)
    {
        player = playerTran;
    }

    public void Reset()
    {
        for (int i = 0; i < listCubeUnit.Length; i++)
        {
            listCubeUnit[i].StopMove();
            // After a reset, cubes with indices 4 to 37 start lowered at y -5 and the rest start
            // at y 0.
            if (i >= 4 && i < 38)
            {
                listChild[i].position = new Vector3(listChild[i].position.x, -5, listChild[i].position.z);
            }
            else
            {
                listChild[i].position = new Vector3(listChild[i].position.x, 0, listChild[i].position.z);
            }
            listCubeUnit[i].ResetGem();
        }
        index = 0;
        maxIndex = maxIndexSave;
        pointCallEnemy = pointCallEnemySave;
        distantCallEnemy = distantCallEnemySave;
        isGameover = false;
        pointScore = new List<int>();
        
    }

    public void StartCallEnemy()
    {
        isCallEnemy = true;
    }

    public void StopCallEnemy()
    {
        isCallEnemy = false;
    }

    private void MoveChildUp()
    {
        // Shift 40 picks the cube 40 steps ahead of the player and snaps it straight to y 0 with
        // no movement.
        int childIndexUp = RotateIndex(index, 40);
        listCubeUnit[childIndexUp].StopMove();
        listChild[childIndexUp].position = new Vector3(listChild[childIndexUp].position.x, 0, listChild[childIndexUp].position.z);
    }



    private void SetChildList()
    {
        listChild = new Transform[childCount];
        listCubeUnit = new CubeUnit[childCount];
        for (int i = 0; i < childCount; i++)
        {
            listChild[i] = transform.GetChild(i);
            listCubeUnit[i] = transform.GetChild(i).GetComponent<CubeUnit>();
        }

        maxIndexSave = maxIndex;
        pointCallEnemySave = pointCallEnemy;
        distantCallEnemySave = distantCallEnemy;
    }

    private void StartNewCall()
    {
        Pattern pattern = PatternStrategy.Instance.GetPattern(MainMenuCtrl.scoreValue);
        int gemInfo = GemStrategy.Instance.GetGems(pattern.EffectiveScore);
        // GetRoads reads the old maxIndex, so it must run before SetMaxIndex advances it.
        CubeUnit[] roads = GetRoads(pattern.Column);
        PatternMovementController.Instance.Move(pattern, roads, gemInfo);
        SetMaxIndex(pattern.Column);
        //Đặt điểm ăn được
        AddScorePoints(roads, pattern.ScorePointIndices);
    }

    private void AddScorePoints(CubeUnit[] roads, int[] pointIndexes)
    {
        foreach (int pointIdx in pointIndexes)
        {
            // Each entry is the cube's index moved one step on, and CheckScore compares that value
            // with index.
            pointScore.Add(RotateIndex(roads[pointIdx].index, 1));
        }
    }

    private void SetMaxIndex(int length)
    {
        int distant = GameDefine.DistanceBetweenPatterns;
        // Example: with childCount 60, maxIndex 5, distance 3 and length 10, 5 - 13 < 0, so
        // maxIndex becomes 65 - 13 = 52. This leaves the gap between patterns.
        int boundIndex = distant + length;
        if (maxIndex - boundIndex < 0)
        {
            maxIndex = maxIndex + childCount;
        }
        maxIndex = maxIndex - boundIndex;
        SetPointCallEnemy();
    }

    private void SetPointCallEnemy()
    {
        // Continuing the example: with distantCallEnemy 20, the sum is 72, which wraps to 12. The
        // player reaches 12 twenty steps before reaching 52.
        pointCallEnemy = maxIndex + distantCallEnemy;
        if (pointCallEnemy >= childCount)
        {
            pointCallEnemy = pointCallEnemy - childCount;
        }
    }

    private void Update()
    {
        if (isGameover) return;
        ReNewIndex();
        CheckScore();
    }

    private void ReNewIndex()
    {
        // HasPassed compares the player with the cube it is heading for; once the player has passed
        // it, the index moves on by one.
        if (HasPassed(player.position, listChild[index].position))
        {
            index = RotateIndex(index);
            // While calls are off or the state is WarmUp, both markers move along with the player,
            // so the gap ahead stays fixed.
            if (!isCallEnemy || MainState.state == MainState.State.WarmUp)
            {
                pointCallEnemy = RotateIndex(pointCallEnemy);
                maxIndex = RotateIndex(maxIndex);
            }
            else if (index == pointCallEnemy)
            {
                StartNewCall();
            }
            MoveChildDown();
            MoveChildUp();
        }
    }

    private void MoveChildDown()
    {
        // A shift of childCount - 4 equals (index + 4) mod childCount, the cube four steps behind
        // the player, which is moved down at speed 7.5.
        int downIndex = RotateIndex(index, childCount - 4);
        PreloadScene.Instance.boxSG.MoveColumnDown(downIndex);
        Vector3 toPosition = listCubeUnit[downIndex].DownPosition();
        listCubeUnit[downIndex].StartMove(toPosition, 7.5f, false, false, false);
        listCubeUnit[downIndex].MoveGem();
    }

    private int RotateIndex(int index, int shift = 1)
    {
        // This steps back by shift and wraps; with 60 cubes, RotateIndex(0) is 59. Adding
        // childCount keeps the operand non-negative when shift is no greater than index +
        // childCount.
        return (index - shift + childCount) % childCount;
    }

    /// <summary>
    /// The sign of the dot product with target turned 90 degrees about Y tells which side of the
    /// line from the origin through target the point position lies on.
    /// </summary>
    bool HasPassed(Vector3 position, Vector3 target)
    {
        Vector3 side = new Vector3(-target.z, 0, target.x);
        return Vector3.Dot(side, position) > 0;
    }

    public CubeUnit[] GetRoads(int length)
    {
        CubeUnit[] cubeUnits = new CubeUnit[length];
        for (int sIndex = 0; sIndex < length; sIndex++)
        {
            // Example: with maxIndex 30 and length 5, the roads are cubes 29, 28, 27, 26 and 25.
            int idx = RotateIndex(maxIndex - sIndex);
            cubeUnits[sIndex] = listCubeUnit[idx];
        }
        return cubeUnits;
    }

    private void CheckScore()
    {
        // Only the first pending point is compared, so points score in the order they were added,
        // at most one per frame.
        if (pointScore.Count > 0 && index == pointScore[0])
        {
            SetScore();
            pointScore.RemoveAt(0);
        }
    }

    private void SetScore()
    {
        EventManager.TriggerEvent("ON_EARN_SCORE", null);
        // The event fires every time, but the in-game score display updates only when a menu
        // exists.
        if (MenuScript.Menu != null) MenuScript.Menu.inGameScript.SetScore();
    }
}
