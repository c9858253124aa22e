/*
 * Serializable pair of a system language and the sprite chosen for it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LocalizedItem
{
	public SystemLanguage language;
	public Sprite sprite;
}
