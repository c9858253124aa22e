/*
 * MonoBehaviour that swaps the sprite of an Image on the same object for the current language's
 * version of a named term. It does so on enable and whenever LANGUAGE_CHANGED fires, then reports
 * the resolved language, the term and the Image through a serializable UnityEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[AddComponentMenu("TelbeTor/Localize")]
public class Localize : MonoBehaviour
{
	[Serializable]
	public class OnLocalizedEvent : UnityEvent<SystemLanguage, string, UnityEngine.Object> { }

	public LocalizeSource source;
	public string termName;
	public OnLocalizedEvent onLocalizedCallback;

	void OnEnable()
	{
		OnLocalize();
		// The subscription lasts only while the object is enabled, because OnDisable removes the
		// same handler.
		EventManager.StartListening(EventManager.LANGUAGE_CHANGED, OnLanguageChanged);
	}

	void OnDisable()
	{
		EventManager.StopListening(EventManager.LANGUAGE_CHANGED, OnLanguageChanged);
	}

	void OnLanguageChanged( object obj )
	{
		OnLocalize();
	}

	void OnLocalize()
	{
		SystemLanguage language;
		LocalizedItem item = source.GetLocalizedItem(termName, out language);

		Image image = GetComponent<Image>();
		if (image != null && item != null) {
			image.sprite = item.sprite;
			image.SetNativeSize();
		}

		// Invoked even when no Image or item was found; without an Image the last argument is
		// null.
		onLocalizedCallback.Invoke (language, termName, image);
	}
}
