/*
 * ScriptableObject asset, loaded lazily from Resources, that holds named messages, each with text
 * for several languages. Localizer sets Language. GetLocalized finds a message by name and returns
 * its entry for that language, falling back to defaultLanguage. supportedLanguages lists every
 * language used by any message, each once, in first-seen order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class LocalizeMessage : ScriptableObject {

	public const string InstancePath = "NotificationMessages";

	private static LocalizeMessage instance = null;
	public static LocalizeMessage Instance
	{
		get {
			if (instance == null)
			{
				// Resources.Load returns null when no asset exists at this path, and the getter
				// then tries again on every access.
				instance = Resources.Load<LocalizeMessage>(InstancePath);
			}
			return instance;
		}
	}

	public LocalizedMessage[] messages;

	public SystemLanguage defaultLanguage = SystemLanguage.English;


	private SystemLanguage language = SystemLanguage.English;

	public string[] Names()
	{
		string[] names = new string[messages.Length];
		for (int m = 0; m < names.Length; m++)
			names[m] = messages[m].name;
		return names;
	}

	/// <summary>
	/// Linear search that returns the first message whose name is equal, or null when none matches.
	/// </summary>
	public LocalizedMessage this[ string name ]
	{
		get{
			foreach (LocalizedMessage message in messages) {
				if (message.name == name) {
					return message;
				}
			}
			return null;
		}
	}

	public Message GetLocalized( string name )
	{
		LocalizedMessage message = this [name];
		// An unknown name makes the indexer return null, so this call then throws
		// NullReferenceException.
		return message.GetLocalized (language, defaultLanguage);
	}

	public SystemLanguage[] supportedLanguages()
	{
		List<SystemLanguage> languageList = new List<SystemLanguage> ();

		foreach (LocalizedMessage message in messages) {				
			foreach (Message item in message.messages) {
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
		}
	}




	[Serializable]
	public class LocalizedMessage{
		public string name;
		public Message[] messages;

		/// <summary>
		/// Returns the first item in the requested language at once. Otherwise it returns the last
		/// item in defaultLanguage, or null if neither exists. For example, with items English and
		/// French, asking for German with an English default returns the English item.
		/// </summary>
		public Message GetLocalized( SystemLanguage language, SystemLanguage defaultLanguage )
		{
			Message defaultItem = null;
			foreach (Message item in messages) {
				
				if (item.language == language) {			
					return item;
				}
				if (item.language == defaultLanguage) {
					defaultItem = item;
				}
			}
			return defaultItem;
		}

	}

	[Serializable]
	public class Message
	{
		public string text;
		public SystemLanguage language = SystemLanguage.English;
	}

}
