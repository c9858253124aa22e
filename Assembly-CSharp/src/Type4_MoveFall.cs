/*
 * Raises the road cubes into a height pattern chosen from the current score. MoveUpCubes picks the
 * Pattern, starts the Move coroutine and returns the column count at once, before any cube moves.
 * Every 0.1 s, Move passes one pattern column to MovePattern and stops if play ends; one random
 * column may be marked to spawn a gem. MovePattern moves the road cube to the first height, adds
 * extra boxes for the other heights, and drops the cube to -5 when a column is empty. Awake sets
 * the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Type4_MoveFall : MonoBehaviour
{
  // Phan nay de build pattern
  public static Type4_MoveFall instance;
  public int bonusY = 0;

  void Awake ()
  {
    instance = this;
  }

	public int MoveUpCubes(bool callGem)
	{
		Pattern pattern = PatternStrategy.Instance.GetPattern (MainMenuCtrl.scoreValue);
		StartCoroutine (Move (callGem, pattern));

		return pattern.Column;
	}

  IEnumerator Move (bool callGem, Pattern pattern)
	{
		int length = pattern.Column;

		CubeUnit[] listCube = PreloadScene.Instance.roadCtr.GetRoads (length);
		int indexCall = -1;
		// Without callGem, indexCall stays -1, so no column is marked.
		if (callGem)
			indexCall = Random.Range (0, length);

		for (int i = 0; i < length; i++) {
			yield return new WaitForSeconds (0.1f);

			if (MainState.state != MainState.State.Play) {
				break;
			}

			List<int> listY = pattern.GetColumn (i);

			bool isCall = i == indexCall;

			MovePattern (listY, listCube [i], isCall);
				
		}
	}

  void MovePattern (List<int> listY, CubeUnit cubeUnitMain, bool isCall)
  {
    if (listY.Count == 0) {
      Vector3 posReset = cubeUnitMain.UpdatePos (new Vector3 (0, -5, 0));
      cubeUnitMain.StartMove (posReset, 7);
    } else {
      // pos is read before the first height is applied, so the extra heights are offsets from the
      // cube's starting position.
      Vector3 pos = cubeUnitMain.Position;
      for (int i = 0; i < listY.Count; i++) {
        // The gem flag goes only to the last height of a marked column, so the road cube itself
        // carries it only when the column has a single height.
        if (i == 0) {
          int location = listY [i];
          Vector3 posY = cubeUnitMain.UpdatePos (new Vector3 (0, location, 0));
          bool callGem = isCall && i == listY.Count - 1;

          cubeUnitMain.StartMove (posY, 7, false, callGem);
        } else {
          int location = listY [i];
          Vector3 posY = pos + new Vector3 (0, location, 0);

          // Tao ra mot khoi trung nghia voi khoi cu.
          Vector3 posMove = new Vector3 (posY.x, posY.y + bonusY, posY.z);
          // Each extra box starts bonusY above its target posY and moves there at speed 15; with
          // bonusY 3 and target y 2, it starts at y 5.
          GameObject extraBox = PreloadScene.Instance.boxSG.GetBox (posMove, cubeUnitMain.index);
          CubeUnit extraCube = extraBox.GetComponent<CubeUnit> ();

          bool callGem = isCall && i == listY.Count - 1;
          extraCube.StartMove (posY, 15, false, callGem);
        }
      }
    }
  }


	/// <summary>
	/// GetListY theo cot, Row can tinh so thang diem
	/// </summary>
	/// <returns>The list y.</returns>
	/// <param name="col">Col.</param>
	/// <param name="arrayRoadCopy">Array road copy.</param>
	/// <param name="maxRowCopy">Max row copy.</param>
	private List<int> GetListY (int col, bool[,] arrayRoadCopy, int maxRowCopy, int length)
	{
		// Collects, in ascending order, the rows from 0 to maxRowCopy - 1 whose cell in column col
		// is set.
		List<int> result = new List<int> ();
		for (int i = 0; i < maxRowCopy; i++) {
			if (arrayRoadCopy [i, col])
				result.Add (i);
		}
		return result;
	}

	/// <summary>
	/// Returns the lowest set row in column col, or -5 when none is set; -5 is the same depth
	/// MovePattern uses for an empty column.
	/// </summary>
	private int GetMaxY (int col, bool[,] arrayRoadCopy, int maxRowCopy, int length)
	{
		for (int i = 0; i < maxRowCopy; i++) {
			if (arrayRoadCopy [i, col]) {
				return i;
			}
		}
		return -5;
	}
}
