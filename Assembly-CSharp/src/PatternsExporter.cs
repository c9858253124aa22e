/*
 * Lists the .txt pattern files in a folder under Application.dataPath, keeps a selection of them,
 * and exports the selection through PatternDatabase.Export. Load rebuilds Patterns from disk and,
 * through the private setter, drops selected entries that no longer exist. Export keeps the order
 * of Patterns and records the target path relative to dataPath, or null when the target lies
 * outside it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PatternsExporter : MonoBehaviour 
{
    public string lastExportFile;
    public string filter;
    public string patternsDirectory = "Map";

    [SerializeField]
    private string[] patterns = new string[0];
    public string[] Patterns
    {
        get
        {
            return patterns;
        }
        private set
        {
            // Entries are full file paths. Any entry missing from the new array is removed before
            // the array is replaced, and the rest keep their order.
            selected.RemoveAll(x => System.Array.FindIndex(value, y => x == y) == -1);
            patterns = value;
        }
    }

    [SerializeField]
    private List<string> selected = new List<string>();
    public List<string> Selected
    {
        get
        {
            return selected;
        }
    }

    public void Load()
    {
        string path = Path.Combine(Application.dataPath, patternsDirectory);

        if (Directory.Exists(path))
        {
            var paths = new List<string>();

            // Directory.GetFiles is not recursive, so only files directly in the folder are
            // listed.
            string[] filePaths = Directory.GetFiles(path);

            foreach(string filePath in filePaths)
            {
                var fileName = Path.GetFileName(filePath);

                // The extension match is case-sensitive. The filter is a case-insensitive
                // substring of the file name, and an empty filter keeps every .txt file.
                if (Path.GetExtension(filePath) == ".txt")
                {
                    if (string.IsNullOrEmpty(filter) || fileName.ToLower().Contains(filter.ToLower()))
                    {
                        paths.Add(filePath);
                    }
                }
            }

            Patterns = paths.ToArray();
        }
        else
        {
            // A missing folder leaves Patterns and the selection unchanged.
            Debug.Log(path + " does not exist");
        }
    }

    public bool IsSelected(string pattern)
    {
        return selected.Contains(pattern);
    }

    public void SetSelected(string pattern, bool val)
    {
        if (val)
        {
            if (!selected.Contains(pattern))
            {
                selected.Add(pattern);
            }
        }
        else
        {
            selected.Remove(pattern);
        }
    }

    public void SelectAll()
    {
        selected.Clear();
        selected.AddRange(patterns);
    }

    public void DeSelectAll()
    {
        selected.Clear();
    }

    public void Export(string path)
    {
        Debug.Log("Exporting to " + path);

        var toExport = new List<string>();

        for (int i = 0; i < patterns.Length; i++)
        {
            if (IsSelected(patterns[i]))
            {
                toExport.Add(patterns[i]);
            }
        }

        PatternDatabase.Export(toExport, path);

        lastExportFile = GetRelativePath(path);
    }

    public static string GetRelativePath(string fullPath)
    {
        if (fullPath.StartsWith(Application.dataPath + Path.DirectorySeparatorChar))
        {
            // Example with '/' as the separator: dataPath /p/Assets and fullPath
            // /p/Assets/Map/a.txt give /Map/a.txt here, then Map/a.txt once the leading separator
            // is cut.
            string path = fullPath.Substring(Application.dataPath.Length);
            if (path.StartsWith(new string(Path.DirectorySeparatorChar, 1)))
            {
                path = path.Substring(1);
            }
            return path;
        }

        return null;
    }
}
