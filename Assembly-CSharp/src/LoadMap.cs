/*
 * Reads PatternDatabase.Instance in Awake and keeps no reference to the result.
 */
using UnityEngine;

public class LoadMap : MonoBehaviour
{
	void Awake()
	{
		PatternDatabase pd = PatternDatabase.Instance;
	}

}
