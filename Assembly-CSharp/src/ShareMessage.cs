/*
 * ScriptableObject asset, loaded lazily from Resources, that builds the share text for a high
 * score. GetShareMessage picks the template for the current Localizer language, falling back to
 * English, and takes its Android or iOS variant by platform. It then fills in {HASH}, {SCORE} and
 * {LINK} with the asset's hashtag, the score and a store URL built from the app ID.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShareMessage : ScriptableObject {

	public const string InstancePath = "ShareMessages";

	private const string Link_IOS = "https://itunes.apple.com/app/id";
	private const string Link_ANDROID = "https://play.google.com/store/apps/details?id=";

	private static ShareMessage instance = null;
	public static ShareMessage Instance
	{
		get{
			if (instance == null)
			{
				instance = Resources.Load<ShareMessage>(InstancePath);
			}
			return instance;
		}
	}
	public string appHashTag;
	public Message[] messages;

	public string GetShareMessage( int highScore )
	{
		
		SystemLanguage lang = Localizer.Language;
		string template = GetMessage (lang, Application.platform);
		// Reads the static instance rather than this object, so Instance must have been loaded.
		template = template.Replace ("{HASH}", instance.appHashTag);
		template = template.Replace ("{SCORE}", highScore.ToString ());
		string storeLink = GetStoreLink(Application.platform);
		return template.Replace ("{LINK}", storeLink);
	}
	private static string GetStoreLink(RuntimePlatform platform)
	{
		string link = null;
		// Every platform other than Android gets the iOS store link.
		if (platform == RuntimePlatform.Android) {
			link = Link_ANDROID + GameConfig.APP_ID;

		} else {
			link = Link_IOS + GameConfig.APP_ID;	
		}

		return link;
	}
	private string GetMessage(SystemLanguage lang, RuntimePlatform platform )
	{
		Message english = null;
		Message localized = null;
		// The loop stops at the first exact-language match, so English is remembered only if it
		// comes earlier or no match exists. With no match and no English entry, localized stays
		// null and the platform lookup throws.
		foreach (Message item in messages) {
			if (item.language == SystemLanguage.English) {
				english = item;
			}
			if (item.language == lang) {
				localized = item;
				break;
			}
		}
		localized = localized == null ? english : localized;				
		if (platform == RuntimePlatform.Android) {
			return localized.androidMessage;
		} else {
			return localized.iOSMessage;
		}
	}

	[Serializable]
	public class Message
	{
		public string name;
		public SystemLanguage language;
		public string iOSMessage;
		public string androidMessage;
	}
}
