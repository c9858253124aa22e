/*
 * Event payload that carries a character item id to EventManager listeners.
 */
using UnityEngine;

public class ActiveCharacterEventParams : EventManager.EventParams
{
	public string itemID;
	
	public ActiveCharacterEventParams(string id)
	{
		itemID = id;
	}
}
