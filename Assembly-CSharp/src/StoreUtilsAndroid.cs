using UnityEngine;

/// <summary>
/// The Java side of StoreUtils: opens the app's page in the store.
/// </summary>
class StoreUtilsAndroid
{
	const string JavaClassName = "com.mellalin.screw.store.StoreUtils";

	public static void openStore(string appId)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			jc.CallStatic("openStore", appId);
		}
	}

	public static void openAppOrInGameStore(string appId)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			jc.CallStatic("openAppOrInGameStore", appId);
		}
	}

}
