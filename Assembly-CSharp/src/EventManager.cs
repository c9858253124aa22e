/*
 * Keeps a static registry that maps names to events, so parts of the game can publish and
 * subscribe by string without holding references to each other. Initialize must run before
 * StartListening or TriggerEvent, because both use the dictionary without a null check.
 * StopListening alone returns early when the registry is uninitialized. The first listener for a
 * name creates its ParameterizedEvent and later listeners join it. TriggerEvent passes one
 * EventParams object to every listener of that name and does nothing for names nobody listens to.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class EventManager {

	/// <summary>
	/// Empty base type, so listeners must downcast to a subclass such as NativeMessageEventParams
	/// to read any data.
	/// </summary>
	public class EventParams {
	}

	public class NativeMessageEventParams : EventParams {
		public string message;
		public NativeMessageEventParams(string m)
		{
			message = m;
		}
	}
		

	/// <summary>
	/// Concrete subclass, needed because UnityEvent with a generic argument cannot be instantiated
	/// directly.
	/// </summary>
	public class ParameterizedEvent : UnityEvent<EventParams> { }

	public const string ON_EARN_SCORE = "ON_EARN_SCORE";
	public const string ON_EARN_COIN = "ON_EARN_COIN";

	public const string ON_COIN_REWARDED = "ON_COIN_REWARDED";

	public const string REQUEST_TAP_TUTOR = "REQUEST_TAP_TUTOR";
	public const string SUCCESS_TAP_TUTOR = "SUCCESS_TAP_TUTOR";

	public const string INCENTIVIZED_FAILED = "INCENTIVIZED_FAILED";
	public const string GAME_START = "GAME_START";
	public const string ON_GAME_PAUSE = "ON_GAME_PAUSE";
	public const string ON_GAME_OVER = "ON_GAME_OVER";

	public const string LANGUAGE_CHANGED = "LANGUAGE_CHANGED";
	public const string ON_ACTIVE_CHARACTER = "ON_ACTIVE_CHARACTER";
	public const string NEW_ITEM_UNLOCKED= "NEW_ITEM_UNLOCKED";

	public const string ON_BUY_COIN_BEGIN = "ON_BUY_COIN_BEGIN";
	public const string COIN_BOUGHT = "COIN_BOUGHT";
	public const string EXIT_BUY_COIN = "EXIT_BUY_COIN";

	public const string PURCHASE_START = "PURCHASE_START";
	public const string PURCHASE_FINISH = "PURCHASE_FINISH";

	public const string AD_AUDIO_START = "AD_AUDIO_START";
	public const string AD_AUDIO_FINISH = "AD_AUDIO_FINISH";
	public const string INTERSTITIAL_AD_HIDE = "INTERSTITIAL_AD_HIDE";
	public const string INTERSTITIAL_AD_DISMISS = "INTERSTITIAL_AD_DISMISS";

	public const string ON_NATIVE_MESSAGE = "ON_NATIVE_MESSAGE";

	public const string TELBETOR_PROMO_START_VIDEO = "TELBETOR_PROMO_START_VIDEO";
	public const string TELBETOR_PROMO_STOP_VIDEO = "TELBETOR_PROMO_STOP_VIDEO";

	static Dictionary<string, ParameterizedEvent> eventDictionary = null;


	private static bool _initialized = false;

	public static void Initialize()
	{
		// Repeated calls are ignored, so the existing registry and its listeners survive.
		if (!_initialized)
		{
			_initialized = true;	
			eventDictionary = new Dictionary<string, ParameterizedEvent>( );
		}
	}

	public static void StartListening( string eventName, UnityAction<EventParams> listener )
	{
		ParameterizedEvent thisEvent = null;
		if( eventDictionary.TryGetValue( eventName, out thisEvent ) )
		{
			thisEvent.AddListener( listener );
		}
		else
		{
			thisEvent = new ParameterizedEvent();
			thisEvent.AddListener(listener);
			eventDictionary.Add (eventName, thisEvent);
		}
	}

	public static void StopListening( string eventName, UnityAction<EventParams> listener )
	{
		if( !_initialized )
		{
			return;
		}

		ParameterizedEvent thisEvent = null;
		if( eventDictionary.TryGetValue( eventName, out thisEvent ) )
		{
			// The event stays in the dictionary even when its last listener is removed, so a later
			// StartListening reuses it.
			thisEvent.RemoveListener( listener );
		}
	}

	public static void TriggerEvent( string eventName , EventParams param)
	{
		ParameterizedEvent thisEvent = null;
		if( eventDictionary.TryGetValue( eventName, out thisEvent ) )
		{
			thisEvent.Invoke( param );
		}	
	}


}
