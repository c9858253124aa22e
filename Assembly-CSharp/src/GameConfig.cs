/*
 * Holds compile-time constants for the app ID and the social page identity.
 */
using UnityEngine;

public class GameConfig {

	public const string APP_ID = "com.telbetor.stonyroad";

	public const string FACEBOOK_PAGE_NAME = "telbetorgames";
	public const string FACEBOOK_PAGE_ID = "503287153144438";

}
