/*
 * Loads a text map from Resources and turns it into an ObjectType. LoadMap keeps lines until the
 * header line "typeBrick/ typeMove / timeOver" or the end of the text. ObjectType parses the first
 * two space-separated integers of each kept line into listTypeTime, one entry per line.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public static class typeTime
{
	public static ObjectType getObjectMap;

  public static string fileMapPath = "Map/brick_Type_Time";
  public static void LoadMap ()
  {
    TextAsset mapAsset = Resources.Load (fileMapPath) as TextAsset;

    StringReader reader = new StringReader (mapAsset.text);


    List<string> stringMap = new List<string> ();

    using (reader) {
      string inputLine = string.Empty;
      while ((inputLine = reader.ReadLine()) != null) {
        // The header line and everything after it are left out of the map.
        if (inputLine == "typeBrick/ typeMove / timeOver")
          break;
        stringMap.Add (inputLine);
      }
    }
    reader.Close ();
    //save data mapgame
    getObjectMap = new ObjectType (stringMap);
  }

}

public class ObjectType
{
	public int row;
	public int column;
	public int[,] listMap;
	public List<Vector2> listTypeTime = new List<Vector2> ();

	public ObjectType (List<string> stringMap)
	{
		row = stringMap.Count;
		column = 2;
    listMap = new int [row, column];

    for (int i = 0; i < row; i ++) {
      // Each line needs at least two integer fields separated by single spaces; otherwise
      // int.Parse or the index throws.
      var data = stringMap[i].Split(' ');

      // The Vector3 converts to Vector2 implicitly, keeping both parsed values.
      listTypeTime.Add(new Vector3(int.Parse(data[0]), int.Parse(data[1])));
    }
  }
}
