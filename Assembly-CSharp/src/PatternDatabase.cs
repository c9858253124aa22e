/*
 * Reads the pattern list from a text resource the first time Instance is used, then keeps it for
 * the rest of the run. The text is cut at separator lines, and each block is parsed by
 * Pattern.FromDataString. Callers look patterns up by index, or filter them by difficulty, which
 * returns indices for the indexer. Export writes the same format from single pattern files, so the
 * reader and writer must agree on the separator line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The exported patterns, read once from Resources/PatternDatabase.txt: each pattern in its data
/// string form, followed by a SEPARATOR line.
/// </summary>
public class PatternDatabase
{
    public const string RESOURCE_PATH = "PatternDatabase";
    public const string SEPARATOR = "==";

    private static PatternDatabase instance;

    private List<Pattern> patterns = new List<Pattern>();

    private PatternDatabase(string data)
    {
        var block = new StringBuilder();
        foreach (string line in data.Split('\n'))
        {
            // Trimming '\r' lets a separator still match in a file with CRLF line endings. Lines
            // after the last separator form no pattern.
            if (line.TrimEnd('\r') != SEPARATOR)
            {
                block.Append(line).Append('\n');
                continue;
            }
            var pattern = new Pattern();
            pattern.FromDataString(block.ToString());
            patterns.Add(pattern);
            // Empties the builder so the next pattern's lines start from nothing.
            block.Length = 0;
        }
    }

    public static PatternDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                // Runs on the first call only. Every later call gets the same cached list.
                TextAsset asset = Resources.Load(RESOURCE_PATH) as TextAsset;
                instance = new PatternDatabase(asset.text);
            }
            return instance;
        }
    }

    public int Length
    {
        get
        {
            return patterns.Count;
        }
    }

    public Pattern this[int i]
    {
        get
        {
            return patterns[i];
        }
    }

    public List<int> PatternsWithDifficultyEqual(int difficulty)
    {
        return FindIndices(x => x == difficulty);
    }

    public List<int> PatternsWithDifficultyGreaterThan(int difficulty)
    {
        return FindIndices(x => x > difficulty);
    }

    public List<int> PatternsWithDifficultyGreaterThanOrEqualTo(int difficulty)
    {
        return FindIndices(x => x >= difficulty);
    }

    /// <summary>
    /// Indices come in database order. The list is empty when no pattern matches.
    /// </summary>
    private List<int> FindIndices(Predicate<int> match)
    {
        var indices = new List<int>();
        for (int i = 0; i < patterns.Count; i++)
        {
            if (match(patterns[i].difficulty))
            {
                indices.Add(i);
            }
        }
        return indices;
    }

    /// <summary>
    /// Reads each pattern file and writes them, in order, as the database file at path. A pattern
    /// without a name takes its file name.
    /// </summary>
    public static void Export(IEnumerable<string> patternPaths, string path)
    {
        var data = new StringBuilder();
        foreach (string patternPath in patternPaths)
        {
            var pattern = new Pattern();
            pattern.FromDataString(File.ReadAllText(patternPath));
            if (string.IsNullOrEmpty(pattern.name))
            {
                pattern.name = Path.GetFileNameWithoutExtension(patternPath);
            }
            // ToDataString ends with '\n', so the separator lands on its own line. For example,
            // two files give "...\n==\n...\n==\n", which the constructor splits back into two
            // patterns.
            data.Append(pattern.ToDataString()).Append(SEPARATOR).Append('\n');
        }
        File.WriteAllText(path, data.ToString());
    }
}
