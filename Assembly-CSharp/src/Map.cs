/*
 * Parses a text resource of road cells into ObjectMap grids and serves them by index, loading on
 * the first request. Each line holds a row and a column; a line containing "map" ends the current
 * block, which becomes one ObjectMap whose boolean grid marks those cells as road. Lines after the
 * last marker are not kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Map {

	public static List<ObjectMap>  listObjectMap;
	public static string fileMapPath = "Map/MapTotal";

	public static void LoadMap(){
		if(listObjectMap == null){
			listObjectMap = new List<ObjectMap>();
		}
		else{
			listObjectMap.Clear();
		}
		TextAsset binAsset = Resources.Load(fileMapPath) as TextAsset;

        StringReader reader = new StringReader(binAsset.text);
		List<string> mapLines = new List<string>();
		using (reader)
        {
            string line = string.Empty;
            while ((line = reader.ReadLine()) != null)
            {   
                // A marker with no cells before it still adds a map, with a 1x1 grid holding no
                // road.
                if(line.Contains("map")){
                    
		            listObjectMap.Add(new ObjectMap(mapLines));
		            mapLines.Clear();
                }
                else{
                    mapLines.Add(line);
                }
            }
        }
        reader.Close();
	}

	public static ObjectMap getObjectMap(int map){
		if(listObjectMap == null){
			listObjectMap = new List<ObjectMap>();
		}
		if(listObjectMap.Count == 0){
			LoadMap();
		}
		// An index past the end falls back to map 0; a negative index, or a file with no marker
		// lines, makes the indexing throw.
		if(map  < listObjectMap.Count){
			return listObjectMap[map];
		}else{
			return listObjectMap[0];
		}
		
	}

}

public class ObjectMap{
	private int row;
	private int column;
	private bool[,] arrayRoad;
	private int maxCol;
	private int maxRow;

	public ObjectMap(List<string> stringMap){
		Vector2[] arrayMap = new Vector2[stringMap.Count];
		
		row = stringMap.Count;
		for(int i = 0;i< row;i++){
			// A skipped "H" line leaves its slot at (-1,-1), which marks no cell as road.
			if(stringMap[i].StartsWith("H")){
				arrayMap[i] = new Vector2(-1, -1);
				continue;
			}
			string[] tokens = stringMap[i].Split(' ');
			arrayMap[i] =  new Vector2( int.Parse(tokens[0]),int.Parse(tokens[1]) );
			
		}

		GetMax(ref maxRow,ref maxCol,arrayMap);

		// Sized max+1 so the largest index fits: cells (2,5) and (4,1) give a 5x6 grid.
		arrayRoad = new bool[maxRow + 1,maxCol + 1];

		foreach(Vector2 cell in arrayMap){
			if(cell.x >= 0)
				arrayRoad[(int)cell.x,(int)cell.y] = true;
		}
	}

	public bool[,]   GetArrayRoad(){
		return arrayRoad;
	}
	public int GetMaxRow(){
		return maxRow;
	}
	public int GetMaxCol(){
		return maxCol;
	}

	/// <summary>
	/// Both start at zero, so the (-1,-1) slots of skipped lines never lower the bounds.
	/// </summary>
	void GetMax(ref int maxX,ref int maxY,Vector2[] list){ /// tim max cosi
		maxX = 0;
		maxY = 0;
		for(int i = 0;i < list.Length;i++){
			if(list[i].x>maxX){
				maxX = (int)list[i].x;
			}
			if(list[i].y>maxY){
				maxY = (int)list[i].y;
			}
		}
	}
}
