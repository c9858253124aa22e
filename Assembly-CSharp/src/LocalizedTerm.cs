/*
 * Serializable term holding one LocalizedItem per language, resolved by exact language match with
 * fallback to a default language.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalizedTerm
{
	public string name;
	public LocalizedItem[] items;

	public LocalizedItem GetLocalizedItem(SystemLanguage language , SystemLanguage defaultLanguage, out SystemLanguage effective )
	{
		LocalizedItem defaultItem = null;

		effective = language;

		foreach (LocalizedItem item in items) {

			if (item.language == language) {
				return item;
			}
			if (item.language == defaultLanguage) { 
				defaultItem = item;
			}
		}
		// The default is reported as effective even when no default item exists and null is
		// returned.
		effective = defaultLanguage;

		return defaultItem;
	}
}
