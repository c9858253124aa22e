/*
 * Keeps two shuffled boolean sequences and draws from their ends to choose between enemy movement
 * types. GetFullList fills the type sequence with five entries, one of them true, and the gem
 * sequence with timeCallGem entries, two of them true. When either list runs out, the next draw
 * refills both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Obsolete("Make this obsolete")]
public class EnemyControl : MonoBehaviour {

    private List<bool> listType;
    private List<bool> listBolGem;
    /// <summary>
    /// Length of each gem sequence; the second gem index is placed half of this length ahead of the
    /// first.
    /// </summary>
    private int timeCallGem = 4;

    private void Awake()
    {
        listType = new List<bool>();
        listBolGem = new List<bool>();
        GetFullList();
    }

    private void GetFullList()
    {
        var random = Random.Range(0, 5);
        for (int i = 0; i < 5; i++)
        {
            if (i == random)
            {
                listType.Add(true);
            }
            else
            {
                listType.Add(false);
            }

        }

        var random2 = Random.Range(0, timeCallGem);
        // For example, random2 = 3 gives (3 + 2) % 4 = 1, so entries 1 and 3 are true.
        var gemIndex2 = (random2 + 2) % timeCallGem;

        for (int i=0; i <timeCallGem; i++)
        {
            if(i == random2 || i == gemIndex2)
            {

                listBolGem.Add(true);
            }
            else
            {
                listBolGem.Add(false);
            }
        }

    }
    /// <summary>
    /// Pops the last entry. Because a refill appends to both lists, any entries still left in the
    /// gem list end up behind the new ones.
    /// </summary>
    private bool GetBol()
    {
        if (listType.Count == 0)
        {
            GetFullList();
        }
        var tempValue = listType[listType.Count - 1];
        listType.RemoveAt(listType.Count - 1);
        return tempValue;
    }

    public bool isCallGemThisPattern()
    {
        if (listBolGem.Count == 0)
        {
            GetFullList();
        }
        var tempValue = listBolGem[listBolGem.Count - 1];
        listBolGem.RemoveAt(listBolGem.Count - 1);
        return tempValue;
    }

    /// <summary>
    /// Draws one entry from each sequence, then starts the pattern move with 0.
    /// </summary>
    public void CallPattern(Pattern pattern, CubeUnit[] roads)
    {
        var callGem = isCallGemThisPattern();

        GetBol();

        PatternMovementController.Instance.Move(pattern, roads, 0);

    }

    public int CallEnemy()
    {
        int index;
        // True for one draw in five per fill, which sends the cubes down. Otherwise a gem flag is
        // drawn and passed to the move-up call.
        if (GetBol())
        {
            index = Type1_MoveDown.instance.MoveDownCubes();
        }
        else
        {
            var callGem = isCallGemThisPattern();
            var random = Random.value;
            index =Type3_MoveIn.instance.MoveUpCubes(callGem);
        }



        return index;

    }

}
