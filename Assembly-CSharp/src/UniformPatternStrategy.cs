/*
 * Hands out every pattern of difficulty zero or above in database order, ignoring score, and
 * starts over after the last one. Reset restarts the cycle from the first pattern.
 */
using System.Collections.Generic;
using UnityEngine;

public class UniformPatternStrategy : IPatternStrategy
{
    private PatternDatabase database;

    private List<int> indexes;
    private List<int> consumingIndexes;

    public UniformPatternStrategy(PatternDatabase database)
    {
        this.database = database;

        indexes = database.PatternsWithDifficultyGreaterThanOrEqualTo(0);
        consumingIndexes = new List<int>(indexes);
    }

    public Pattern GetPattern(int score)
    {
        if (consumingIndexes.Count == 0)
        {
            consumingIndexes.AddRange(indexes);
        }

        int index = 0;
        // Always taking the head makes the order fixed, not random.
        int nextPatternIndex = consumingIndexes[index];
        consumingIndexes.RemoveAt(index);

        return database[nextPatternIndex];
    }

    public void Reset()
    {
        consumingIndexes.Clear();
        consumingIndexes.AddRange(indexes);
    }
}
