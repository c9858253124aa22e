/*
 * Holds the game's current language and pushes it into both localization assets, LocalizeSource
 * and LocalizeMessage, on Initialize and on every set.
 */
using UnityEngine;


public class Localizer {

	private static SystemLanguage language;

	public static void Initialize()
	{
		language = FoldLanguage (Application.systemLanguage);
		LocalizeSource.Instance.Language = language;
		LocalizeMessage.Instance.Language = language;
	}

	private static SystemLanguage FoldLanguage( SystemLanguage lang )
	{
		// All Chinese variants collapse to SystemLanguage.Chinese, so the assets need only one
		// Chinese entry. Other languages pass through unchanged.
		if (lang == SystemLanguage.ChineseTraditional || lang == SystemLanguage.ChineseSimplified || lang == SystemLanguage.Chinese) {
			return SystemLanguage.Chinese;
		} else {
			return lang;	
		}
	}

	public static SystemLanguage Language{
		
		get{
			return language;
		}

		set{
			language = FoldLanguage (value);
			LocalizeSource.Instance.Language = language;
			LocalizeMessage.Instance.Language = language;
		}
	}

}
