using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// An obstacle layout: Row rows of cubes (row 0 at road level, higher rows above it) by Column
/// cubes along the road. An empty column is a hole. Gem points are (row, column) pairs and may sit
/// above the top row; each column has one score flag.
/// </summary>
[Serializable]
public class Pattern
{
    /// <summary>
    /// Bits of moveType; a pattern may allow several movements.
    /// </summary>
    [Flags]
    public enum MoveType
    {
        UP = 1,
        DOWN = 2,
        IN = 4,
        FALL = 8
    }

    public string name = string.Empty;
    public int difficulty;
    public int moveType = (int)MoveType.UP;

    [SerializeField]
    private int row = 5;
    [SerializeField]
    private int column = 5;
    // Row by row from row 0, Column cells each.
    [SerializeField]
    private bool[] cells = new bool[25];
    [SerializeField]
    private bool[] scorePoints = new bool[5];
    [SerializeField]
    private List<IntPair> gems = new List<IntPair>();

    public int Row
    {
        get
        {
            return row;
        }
    }

    public int Column
    {
        get
        {
            return column;
        }
    }

    public bool this[int r, int c]
    {
        get
        {
            return cells[r * column + c];
        }
        set
        {
            cells[r * column + c] = value;
        }
    }

    /// <summary>
    /// One flag per column; the array itself is returned, so setting an entry sets the point.
    /// </summary>
    public bool[] ScorePoints
    {
        get
        {
            return scorePoints;
        }
    }

    public int[] ScorePointIndices
    {
        get
        {
            var indices = new List<int>();
            for (int c = 0; c < column; c++)
            {
                if (scorePoints[c])
                {
                    indices.Add(c);
                }
            }
            return indices.ToArray();
        }
    }

    /// <summary>
    /// The score the pattern gives: one for each score point passed.
    /// </summary>
    public int EffectiveScore
    {
        get
        {
            return ScorePointIndices.Length;
        }
    }

    /// <summary>
    /// Columns holding at least one gem point, ascending.
    /// </summary>
    public List<int> PossibleGemIndices
    {
        get
        {
            var indices = new List<int>();
            foreach (IntPair gem in gems)
            {
                if (!indices.Contains(gem.j))
                {
                    indices.Add(gem.j);
                }
            }
            indices.Sort();
            return indices;
        }
    }

    /// <summary>
    /// The rows set in column c, ascending; empty for a hole.
    /// </summary>
    public List<int> GetColumn(int c)
    {
        var rows = new List<int>();
        for (int r = 0; r < row; r++)
        {
            if (this[r, c])
            {
                rows.Add(r);
            }
        }
        return rows;
    }

    public void ToggleGem(int r, int c)
    {
        var gem = new IntPair(r, c);
        if (!gems.Remove(gem))
        {
            gems.Add(gem);
        }
    }

    /// <summary>
    /// n gem points drawn at random without repeats, or all of them when there are fewer.
    /// </summary>
    public List<IntPair> FindGemLocations(int n)
    {
        var pool = new List<IntPair>(gems);
        var found = new List<IntPair>();
        while (found.Count < n && pool.Count > 0)
        {
            int index = Random.Range(0, pool.Count);
            found.Add(pool[index]);
            pool.RemoveAt(index);
        }
        return found;
    }

    /// <summary>
    /// Index in list of the first location in that column, or -1.
    /// </summary>
    public static int FindLocation(List<IntPair> list, int column)
    {
        return list.FindIndex(x => x.j == column);
    }

    /// <summary>
    /// Changes the size; cells, gems and score points that still fit are kept.
    /// </summary>
    public void Reshape(int rows, int columns)
    {
        Remap(0, 0, rows, columns);
    }

    public void Clear()
    {
        cells = new bool[row * column];
        scorePoints = new bool[column];
        gems.Clear();
    }

    public void ExpandLeft(int expand)
    {
        Remap(0, expand, row, column + expand);
    }

    public void ExpandRight(int expand)
    {
        Remap(0, 0, row, column + expand);
    }

    public void ExpandTop(int expand)
    {
        Remap(0, 0, row + expand, column);
    }

    public void ExpandBottom(int expand)
    {
        Remap(expand, 0, row + expand, column);
    }

    /// <summary>
    /// Drops the outer rows without cells and the outer columns without cells, gem or score point.
    /// </summary>
    public void Shrink()
    {
        int bottom = row, top = -1, left = column, right = -1;
        for (int c = 0; c < column; c++)
        {
            List<int> rows = GetColumn(c);
            if (rows.Count > 0)
            {
                bottom = Math.Min(bottom, rows[0]);
                top = Math.Max(top, rows[rows.Count - 1]);
            }
            if (rows.Count > 0 || scorePoints[c] || FindLocation(gems, c) != -1)
            {
                left = Math.Min(left, c);
                right = c;
            }
        }
        if (top < 0)
        {
            bottom = 0;
        }
        if (right < 0)
        {
            left = 0;
        }
        Remap(-bottom, -left, top - bottom + 1, right - left + 1);
    }

    /// <summary>
    /// Resizes to rows x columns, moving what is kept by (dr, dc); what falls outside is lost.
    /// </summary>
    private void Remap(int dr, int dc, int rows, int columns)
    {
        var newCells = new bool[rows * columns];
        var newScorePoints = new bool[columns];
        var newGems = new List<IntPair>();
        for (int c = 0; c < column; c++)
        {
            int nc = c + dc;
            if (nc < 0 || nc >= columns)
            {
                continue;
            }
            newScorePoints[nc] = scorePoints[c];
            foreach (int r in GetColumn(c))
            {
                if (r + dr >= 0 && r + dr < rows)
                {
                    newCells[(r + dr) * columns + nc] = true;
                }
            }
        }
        foreach (IntPair gem in gems)
        {
            if (gem.i + dr >= 0 && gem.j + dc >= 0 && gem.j + dc < columns)
            {
                newGems.Add(new IntPair(gem.i + dr, gem.j + dc));
            }
        }
        row = rows;
        column = columns;
        cells = newCells;
        scorePoints = newScorePoints;
        gems = newGems;
    }

    /// <summary>
    /// A stretch of length sunk columns, lowered as Type1_MoveDown lowers it.
    /// </summary>
    public static Pattern EmptyPattern(int length)
    {
        var pattern = new Pattern();
        pattern.name = "Empty";
        pattern.moveType = (int)MoveType.DOWN;
        pattern.Reshape(1, length);
        return pattern;
    }

    /// <summary>
    /// "key: value" lines (name, difficulty, moveType, size as "rows columns", score as column
    /// indices, gems as "row,column" pairs), then the grid, top row first, '#' for a cube and '.'
    /// for none.
    /// </summary>
    public string ToDataString()
    {
        var data = new StringBuilder();
        data.Append("name: ").Append(name).Append('\n');
        data.Append("difficulty: ").Append(difficulty).Append('\n');
        data.Append("moveType: ").Append(moveType).Append('\n');
        data.Append("size: ").Append(row).Append(' ').Append(column).Append('\n');
        data.Append("score:");
        foreach (int c in ScorePointIndices)
        {
            data.Append(' ').Append(c);
        }
        data.Append("\ngems:");
        foreach (IntPair gem in gems)
        {
            data.Append(' ').Append(gem.i).Append(',').Append(gem.j);
        }
        data.Append('\n');
        for (int r = row - 1; r >= 0; r--)
        {
            for (int c = 0; c < column; c++)
            {
                data.Append(this[r, c] ? '#' : '.');
            }
            data.Append('\n');
        }
        return data.ToString();
    }

    /// <summary>
    /// Reads what ToDataString writes; the whole pattern is replaced.
    /// </summary>
    public void FromDataString(string str)
    {
        name = string.Empty;
        difficulty = 0;
        moveType = (int)MoveType.UP;
        var grid = new List<string>();
        var score = new List<int>();
        var newGems = new List<IntPair>();
        int rows = 0, columns = 0;
        foreach (string rawLine in str.Split('\n'))
        {
            string line = rawLine.TrimEnd('\r');
            int colon = line.IndexOf(':');
            if (colon < 0)
            {
                if (grid.Count < rows)
                {
                    grid.Add(line);
                }
                continue;
            }
            string value = line.Substring(colon + 1).Trim();
            string[] tokens = value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (line.Substring(0, colon))
            {
                case "name":
                    name = value;
                    break;
                case "difficulty":
                    difficulty = int.Parse(value);
                    break;
                case "moveType":
                    moveType = int.Parse(value);
                    break;
                case "size":
                    rows = int.Parse(tokens[0]);
                    columns = int.Parse(tokens[1]);
                    break;
                case "score":
                    foreach (string token in tokens)
                    {
                        score.Add(int.Parse(token));
                    }
                    break;
                case "gems":
                    foreach (string token in tokens)
                    {
                        string[] pair = token.Split(',');
                        newGems.Add(new IntPair(int.Parse(pair[0]), int.Parse(pair[1])));
                    }
                    break;
            }
        }

        row = rows;
        column = columns;
        Clear();
        for (int k = 0; k < grid.Count; k++)
        {
            for (int c = 0; c < columns && c < grid[k].Length; c++)
            {
                this[rows - 1 - k, c] = grid[k][c] == '#';
            }
        }
        foreach (int c in score)
        {
            scorePoints[c] = true;
        }
        gems = newGems;
    }
}
