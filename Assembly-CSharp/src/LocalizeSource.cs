/*
 * Holds localized terms as a ScriptableObject asset, loaded from Resources on first access and
 * cached in a static field. Lookups find a term by name with a linear scan, then let the term
 * choose between the current language and defaultLanguage. Setting Language stores it and
 * broadcasts a language-changed event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LocalizeSource : ScriptableObject
{
	public const string InstancePath = "LocalizeSource";

	private static LocalizeSource instance = null;
	public static LocalizeSource Instance
	{
		get {
			if (instance == null)
			{
				// If no asset exists at that path, instance stays null and the load repeats on
				// every access.
				instance = Resources.Load<LocalizeSource>(InstancePath);
			}
			return instance;
		}
	}

	public LocalizedTerm[] terms = null;

	public SystemLanguage defaultLanguage = SystemLanguage.English;

	private SystemLanguage language = SystemLanguage.English;

	public string[] TermNames()
	{
		string[] names = new string[terms.Length];
		for (int t = 0; t < names.Length; t++)
			names[t] = terms[t].name;
		return names;
	}

	public LocalizedTerm this[string name]
	{
		get	{
			// The first term with a matching name wins, so later duplicates are never returned.
			foreach(LocalizedTerm term in terms)	{
				if(term.name == name){
					return term;
				}
			}

			return null;
		}
	}
	
	public LocalizedItem GetLocalizedItem( string name, out SystemLanguage effective )
	{
		// An unknown name gives no item, and so does a term that lists neither language.
		LocalizedTerm term = this[name];
		if (term == null) {
			// defaultLanguage is reported as effective even though no item was found.
			effective = defaultLanguage;
			return null;
		}
		return term.GetLocalizedItem (language, defaultLanguage , out effective );
	}

	public SystemLanguage[] supportedLanguages()
	{
		List<SystemLanguage> languageList = new List<SystemLanguage> ();

		// Keeps distinct languages in first-seen order, e.g. items English, French, English,
		// German give English, French, German.
		foreach (LocalizedTerm term in terms) {				
			foreach (LocalizedItem item in term.items) {
				if (!languageList.Contains (item.language)) {
					languageList.Add (item.language);
				}
			}
		}
		return languageList.ToArray ();
	}


	public SystemLanguage Language
	{
		get{
			return language;
		}

		set{
			language = value;
			// Listeners receive null params. EventManager.Initialize must run before any set,
			// including the one in Localizer.Initialize.
			EventManager.TriggerEvent( EventManager.LANGUAGE_CHANGED, null );
		}
	}
}
