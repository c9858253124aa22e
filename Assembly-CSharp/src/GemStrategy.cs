using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Deals gems to patterns in cycles of four draws, two of them with a gem, two draws apart, as
/// EnemyControl deals its gem flags.
/// </summary>
public class GemStrategy
{
    private const int timeCallGem = 4;

    private static GemStrategy instance;

    private List<bool> listBolGem = new List<bool>();

    public static GemStrategy Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GemStrategy();
            }
            return instance;
        }
    }

    /// <summary>
    /// Returns 1 or 0 gems. A pattern that scores nothing gets none and uses no draw.
    /// </summary>
    public int GetGems(int effectiveScore)
    {
        if (effectiveScore <= 0)
        {
            return 0;
        }

        if (listBolGem.Count == 0)
        {
            int random = Random.Range(0, timeCallGem);
            for (int i = 0; i < timeCallGem; i++)
            {
                listBolGem.Add(i == random || i == (random + 2) % timeCallGem);
            }
        }

        bool callGem = listBolGem[listBolGem.Count - 1];
        listBolGem.RemoveAt(listBolGem.Count - 1);
        return callGem ? 1 : 0;
    }
}
