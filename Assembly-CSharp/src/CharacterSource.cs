/*
 * Singleton asset, loaded from Resources, that holds the character prefabs. Characters builds an
 * ItemCtrl array from the prefabs when its cache is empty, numbering each entry by its array
 * index. It refreshes every unlocked flag from Settings on each access. CharacterPrefabByID finds
 * a prefab by id.
 */
using UnityEngine;
using System;

public class CharacterSource : ScriptableObject
{
    private static CharacterSource instance;
	public GameObject[] characters;
	private ItemCtrl[] characters_;
	private const string InstancePath = "CharacterSource";

	public static CharacterSource Instance
	{
		get {
			if (instance == null) {
				instance = Resources.Load<CharacterSource>(InstancePath);
				// Clearing the cache makes Characters rebuild its array from the freshly loaded
				// asset.
				instance.characters_ = null;
			}
			return instance;
		}
	}

	public ItemCtrl[] Characters
	{
		get {
			if(characters_ == null || characters_.Length == 0)
			{
				characters_ = new ItemCtrl[characters.Length];

				for(int i = 0; i < characters.Length; i++)
				{
					characters_[i] = characters[i].GetComponent<ItemCtrl>();
					characters_[i].Index = i;
				}
			}

			for(int i = 0; i < characters_.Length; i++)
			{
				characters_[i].unlocked = Settings.IsCharacterUnlocked(characters_[i].id);
			}

			return characters_;
		}
	}

	public GameObject CharacterPrefabByID(string id)
	{
		GameObject result = Array.Find(characters, (g) => {
			return string.Compare(id, g.GetComponent<ItemCtrl>().id) == 0;
		});
		// An id that matches no prefab falls back to the CHARACTER_0 prefab.
		return result != null? result : CharacterPrefabByID("CHARACTER_0");
	}
}
