/*
 * Picks the next pattern from PatternDatabase by score, splitting pattern indices into three
 * difficulty groups: 0, 1, and above 1. Each group is drawn without replacement from a consuming
 * copy that refills when empty, so each index comes out once before any repeat. A five-slot queue
 * with one random true slot makes one in five of the calls past the first-pattern check return an
 * empty pattern. A flag gives an empty first pattern to players with fewer than six plays. Reset
 * restores the copies, the queue and the flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatternStrategy : IPatternStrategy
{
    private PatternDatabase database;

    private List<int> group1Indices;
    private List<int> consumingGroup1Indices;

    private List<int> group2Indices;
    private List<int> consumingGroup2Indices;

    private List<int> group3Indices;
    private List<int> consumingGroup3Indices;

    private List<bool> patternSequence;

    bool first = true;

    private static IPatternStrategy instance;

    public PatternStrategy(PatternDatabase database)
    {
        this.database = database;

        group1Indices = database.PatternsWithDifficultyEqual(0);
        consumingGroup1Indices = new List<int>(group1Indices);

        group2Indices = database.PatternsWithDifficultyEqual(1);
        consumingGroup2Indices = new List<int>(group2Indices);

        group3Indices = database.PatternsWithDifficultyGreaterThan(1);
        consumingGroup3Indices = new List<int>(group3Indices);

        patternSequence = new List<bool>();

        RebuildPatternSequence();
    }

    /// <summary>
    /// Lazily builds one shared strategy over PatternDatabase.Instance. Instances made with the
    /// constructor keep their own separate state.
    /// </summary>
    public static IPatternStrategy Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PatternStrategy(PatternDatabase.Instance);
            }
            return instance;
        }
    }

    private void RebuildPatternSequence()
    {
        patternSequence.Clear();

        // Integer Random.Range excludes its maximum, so emptyIndex is 0 to 4 and exactly one of
        // the five slots is true.
        int emptyIndex = Random.Range(0, 5);

        for (int i = 0; i < 5; i++)
        {
            patternSequence.Add(i == emptyIndex);
        }
    }

    private bool NextPatternEmpty()
    {
        if (patternSequence.Count == 0)
        {
            RebuildPatternSequence();
        }

        var next = patternSequence[0];
        patternSequence.RemoveAt(0);
        return next;
    }

    public Pattern GetPattern(int score)
    {
        // Only the first call after construction or Reset, and only with fewer than 6 plays,
        // returns a length-5 empty pattern. It takes nothing from the five-slot queue.
        if (first && Settings.GetPlayCount() < 6)
        {
            first = false;
            return Pattern.EmptyPattern(5);
        }

        if (NextPatternEmpty())
        {
            return Pattern.EmptyPattern(GameDefine.DeactiveLength);
        }
       
        int nextIndex = 0;
        // Above 36, a draw over 0.7 (30%) picks group 3, 0.4 to 0.7 (30%) group 2 and the rest
        // group 1. From 21 to 36, group 2 is picked 30% of the time, otherwise group 1. At 20 or
        // less, group 1 is always picked. Example: score 30 with a draw of 0.8 picks group 2.
        if (score > 36)
        {
            var value = Random.value;
            if (value > 0.7f)
            {
                nextIndex = GetGroup3Index();
            }
            else if (value > 0.4)
            {
                nextIndex = GetGroup2Index();
            }
            else
            {
                nextIndex = GetGroup1Index();
            }
        }
        else if (score > 20)
        {
            if (Random.value > 0.7f)
            {
                nextIndex = GetGroup2Index();
            }
            else
            {
                nextIndex = GetGroup1Index();
            }
        }
        else
        {
            nextIndex = GetGroup1Index();
        }

        // A -1 from an empty group, or any index outside the database, logs an error and falls
        // back to a uniformly random pattern.
        if (nextIndex < database.Length && nextIndex >= 0)
        {
            return database[nextIndex];
        }
        else
        {
            Debug.LogError("Index " + nextIndex + " out of range, return RANDOM");
            return database[Random.Range(0, database.Length)];
        }
    }

    public void Reset()
    {
        consumingGroup1Indices.Clear();
        consumingGroup1Indices.AddRange(group1Indices);

        consumingGroup2Indices.Clear();
        consumingGroup2Indices.AddRange(group2Indices);

        consumingGroup3Indices.Clear();
        consumingGroup3Indices.AddRange(group3Indices);

        RebuildPatternSequence();

        first = true;
    }

    private int GetGroup1Index()
    {
        if (consumingGroup1Indices.Count == 0)
        {
            consumingGroup1Indices.AddRange(group1Indices);
        }

        int next = Random.Range(0, consumingGroup1Indices.Count);

        // Reached only when the group has no indices at all: the refill adds nothing,
        // Random.Range(0, 0) returns 0, and 0 > -1 sends back -1.
        if (next > consumingGroup1Indices.Count - 1)
        {
            Debug.LogWarning("No easy pattern, return 0");
            return -1;
        }

        int value = consumingGroup1Indices[next];

        // Removing the drawn index keeps draws free of repeats until the copy empties and refills.
        consumingGroup1Indices.RemoveAt(next);

        return value;
    }

    /// <summary>
    /// Same draw as GetGroup1Index, over the difficulty-1 indices.
    /// </summary>
    private int GetGroup2Index()
    {
        if (consumingGroup2Indices.Count == 0)
        {
            consumingGroup2Indices.AddRange(group2Indices);
        }

        int next = Random.Range(0, consumingGroup2Indices.Count);

        if (next > consumingGroup2Indices.Count - 1)
        {
            Debug.LogWarning("No hard pattern, return 0");
            return -1;
        }

        int value = consumingGroup2Indices[next];

        consumingGroup2Indices.RemoveAt(next);

        return value;
    }

    /// <summary>
    /// Same draw as GetGroup1Index, over indices with difficulty above 1.
    /// </summary>
    private int GetGroup3Index()
    {
        if (consumingGroup3Indices.Count == 0)
        {
            consumingGroup3Indices.AddRange(group3Indices);
        }

        int next = Random.Range(0, consumingGroup3Indices.Count);

        if (next > consumingGroup3Indices.Count - 1)
        {
            Debug.LogWarning("No hard pattern, return 0");
            return -1;
        }

        int value = consumingGroup3Indices[next];

        consumingGroup3Indices.RemoveAt(next);

        return value;
    }
}
