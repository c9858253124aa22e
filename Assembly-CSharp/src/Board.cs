/*
 * A Unity component for editing a grid pattern, usable in the editor as well as at runtime. Cell
 * clicks toggle gems, score points or cells, depending on the mode flags. Every change to the
 * grid's shape is followed by ApplyScale, so the transform always spans the grid plus padding.
 * Patterns are saved and reloaded as text under the Map folder of the data path, and file names
 * are kept relative to that folder. IntPair is a row/column key with value equality.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Because of this attribute, OnEnable also runs in the editor, so InitIfNeeded creates a pattern
/// before any editing happens.
/// </summary>
[ExecuteInEditMode]
public class Board : MonoBehaviour {
	public const string PATTERNS_DIRECTORY = "Map";
	public const int PaddingCells = 2;

	[SerializeField]
	private string fileName;
	public string fileIndex;

	public bool readOnly;
	public bool scorePointEditing;
	public bool gemPointEditing;
	public bool cellEditing = true;

	public string label;
	public int[] gemPoints;
	[SerializeField]
	public Pattern pattern;
	public string patternDirectory = PATTERNS_DIRECTORY;

	public bool this[int i, int j] {
		get {
			return pattern [i, j];
		}
		set {
			pattern [i, j] = value;
		}
	}

	void OnEnable () {
		InitIfNeeded ();
	}

	void OnDisable() {

	}

	public int Row {
		get {
			return pattern.Row;
		}
	}

	public int Column {
		get {
			return pattern.Column;
		}
	}

	public void InitIfNeeded() {
		if (pattern == null) {
			pattern = new Pattern ();
		}
		ApplyScale ();
	}

	public void Reset() {
		pattern.Reshape (5, 5);
		ApplyScale ();
	}

	public void Clear() {
		pattern.Clear ();
	}

	/// <summary>
	/// Only one mode applies per click, checked in this order: gem editing, then score editing,
	/// then plain cell toggling. Score mode checks only the column and ignores the row.
	/// </summary>
	public void OnCellSelect(int r, int c) {
		if(!readOnly) {
			if(gemPointEditing) {
				if(r>=0 && c>=0 && c < Column) {
					pattern.ToggleGem (r, c);
				}
			} else if(scorePointEditing) {
				if(c>=0 && c < Column) {
					pattern.ScorePoints [c] = !pattern.ScorePoints[c];
				}
			} else {
				if(r>=0 && r < Row && c>=0 && c < Column) {
					pattern [r, c] = !pattern [r, c];
				}
			}
		}
	}

	// Path to the pattern file
	// Accepts both relative path (from the Map/ directory) and absolute path.
	// If absolute path is used, it must be in the Map/ directory.
	public string FileName {
		get {
			return fileName;
		}
		// If a rooted path lies outside PatternsDirectory, the error is logged and fileName keeps
		// its previous value.
		set {
			if (Path.IsPathRooted(value)) {
				string relativePath = GetRelativePath (value);
				if(relativePath!=null) {
					fileName = relativePath;
				} else {
					Debug.LogError ("Cannot set file name to " + value);
					return;
				}
			} else {
				fileName = value;
			}
		}
	}

	public string FullPath {
		get {
			if(!string.IsNullOrEmpty(fileName)) {
				return GetPatternFullPath (fileName);
			} else {
				return null;
			}
		}
	}

	// Expansion
	public void ExpandLeft(int expand) {
		if (readOnly) {
			return;
		}
		pattern.ExpandLeft (expand);
		ApplyScale ();
	}

	public void ExpandRight(int expand) {
		if (readOnly) {
			return;
		}
		pattern.ExpandRight (expand);
		ApplyScale ();
	}

	public void ExpandTop(int expand) {
		if (readOnly) {
			return;
		}
		pattern.ExpandTop (expand);
		ApplyScale ();
	}

	public void ExpandBottom(int expand) {
		if (readOnly) {
			return;
		}
		pattern.ExpandBottom (expand);
		ApplyScale ();
	}

	public void Shrink() {
		if (readOnly) {
			return;
		}
		pattern.Shrink ();
		ApplyScale ();
	}

	/// <summary>
	/// For example, a 5x5 pattern with PaddingCells = 2 gives a scale of (9, 9, 1).
	/// </summary>
	private void ApplyScale() {
		// Two padding rows and columns on each side
		transform.localScale = new Vector3(pattern.Column + 2 * PaddingCells, pattern.Row + 2 * PaddingCells, 1);
	}

	// Data import and export
	public string ToDataString() {
		return pattern.ToDataString ();
	}

	public void FromDataString(string str) {
		if (readOnly) {
			Debug.LogError ("Pattern is READ ONLY");
			return;
		}
		pattern.FromDataString (str);
		ApplyScale ();
	}

	public void LoadFromFile(string path) {

	}

	/// <summary>
	/// The read goes through FromDataString, so a readOnly board logs an error and keeps its
	/// pattern.
	/// </summary>
	public void Reload() {
		if(!string.IsNullOrEmpty(fileName)) {
			string fullPath = GetPatternFullPath (fileName);
			if (File.Exists (fullPath)) {
				string data = File.ReadAllText (fullPath);
				FromDataString (data);
			} else {
				Debug.LogError (fullPath + " does not exist");
			}
		}
	}

	public void Save() {
		if(!string.IsNullOrEmpty(fileName)) {
			SaveAs (fileName);
		} else {
			Debug.Log ("Filename is empty");
		}
	}

	/// <summary>
	/// The name is made relative before it is stored, so FullPath and Reload can later resolve it
	/// against PatternsDirectory. fileName changes only after the write has happened.
	/// </summary>
	public bool SaveAs(string filename) {
		if (Path.IsPathRooted (filename)) {
			string relativePath = GetRelativePath (filename);
			if(relativePath!=null) {
				filename = relativePath;
			} else {
				Debug.LogError ("Cannot save pattern to " + filename);
				return false;
			}
		}

		string path = Path.Combine (PatternsDirectory, filename);
		string data = ToDataString ();
		File.WriteAllText (path, data);
		fileName = filename;

		Debug.Log ("Saving to " + path);
		return true;
	}
		
	public static string PatternsDirectory {
		get {
			return Path.Combine (Application.dataPath, PATTERNS_DIRECTORY);
		}
	}

	/// <summary>
	/// For example, PatternsDirectory + "/a/b.txt" becomes "a/b.txt". A relative input is returned
	/// unchanged, and a rooted path outside the folder returns null.
	/// </summary>
	public static string GetRelativePath(string fullPath) {
		if (!Path.IsPathRooted (fullPath)) {
			return fullPath;
		}
		// Appending the separator stops a sibling folder whose name merely starts with "Map" from
		// matching.
		if (fullPath.StartsWith (PatternsDirectory + Path.DirectorySeparatorChar)) {
			string relativePath = fullPath.Substring (PatternsDirectory.Length);
			if (relativePath.StartsWith (new string(Path.DirectorySeparatorChar, 1))) {
				relativePath = relativePath.Substring (1);
			}
			return relativePath;
		} else {
			return null;
		}
	}

	public static string GetPatternFullPath(string filename) {
		return Path.Combine (PatternsDirectory, filename);
	}
}


[System.Serializable]
public class IntPair {
	public int i;
	public int j;

	public IntPair(int r, int c) {
		i = r;
		j = c;
	}

	/// <summary>
	/// With XOR, swapped pairs such as (1,2) and (2,1) get the same hash, but Equals still tells
	/// them apart.
	/// </summary>
	public override int GetHashCode() {
		return i.GetHashCode () ^ j.GetHashCode ();
	}

	public override bool Equals(object obj) {
		IntPair other = obj as IntPair;
		return other != null && i == other.i && j == other.j;
	}
}
