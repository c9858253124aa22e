/*
 * Holds static pools of pattern ids split into easy and hard. Ids are dealt at random without
 * repeats until a pool empties, then that pool refills from its saved copy. SetList must run
 * before GetListMap, because the lists are null until then. GetListMap picks the pool from the
 * current score and turns the id into an ObjectMap.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetPattem {

	public static List<int> listHard ;
	public static List<int> listEasy ;
	public static List<int> listHardSave ;
	public static List<int> listEasySave ;

	public static void SetList(){
		
		listEasy = new List<int>();
		listHard = new List<int>(); 
		listHardSave = new List<int>();
		listEasySave = new List<int>();  

		listEasy = new List<int> { 0, 1, 2, 6, 8, 9, 11, 19, 20, 29, 43, 44, 46, 57, 58, 59, 60, 61, 63, 72, 85, 107, 108, 110 };

		// Every id from 0 to 111 that is not in listEasy is hard: 24 easy ids leave 88 hard ones.
		for (int i = 0; i < 112; i++) {
			
			if (IsEasy (i) == false) {	
				listHard.Add (i);
			}
		}

		// Full copies used to refill a pool once it is drained.
		listEasySave = new List<int> (listEasy); 
		listHardSave = new List<int> (listHard);
	}

	private static bool IsEasy(int i){

		for (int j = 0; j < listEasy.Count; j++) {
			if (i == listEasy [j]) {
				return true;
			}
		}

		return false;
	}

	public static ObjectMap GetListMap(bool isTest = false) {

		int id;

		int score = MainMenuCtrl.scoreValue;

		// A score above 15 uses hard only. A score of 7 to 15 uses easy with chance 0.3
		// (Random.value above 0.7), else hard. A score of 6 or less uses easy only.
		if (score > 15) {

			id = GetHard();

		} else if ( score > 6 ){

			if (Random.value > 0.7f){
				id = GetEasy ();
			} else {
				id = GetHard ();
			}

		} else {

			id = GetEasy ();
		}
		
		return Map.getObjectMap (id);       
	}                                   


	private static int GetEasy(){

		if (listEasy.Count == 0) {
			listEasy = new List<int> (listEasySave); 
		}

		// The int Range excludes its upper bound. Removing the drawn id means each id comes once
		// per cycle.
		int index = UnityEngine.Random.Range (0, listEasy.Count);

		int id = listEasy [index];


		listEasy.RemoveAt (index);

		return id;
	}

	private static int GetHard(){

		if (listHard.Count == 0) {
			listHard = new List<int> (listHardSave); 
		}

		int index = UnityEngine.Random.Range (0, listHard.Count);

		int id = listHard [index];

		listHard.RemoveAt (index);

		return id;
	}
}
