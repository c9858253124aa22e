/*
 * Forwards each call to a static method of one Java class through Unity's AndroidJavaClass:
 * whether an app is installed, opening an app or a Facebook page, finishing the activity and
 * showing a toast. Each method makes a new class handle and disposes of it through its using block
 * once the call returns.
 */
using UnityEngine;

/// <summary>
/// The Java side of Utils: other apps, the Facebook page, the activity and toasts.
/// </summary>
class UtilsAndroid
{
	const string JavaClassName = "com.mellalin.screw.utils.Utils";

	public static bool IsAppInstalled(string identifier)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			return jc.CallStatic<bool>("isAppInstalled", identifier);
		}
	}

	public static void OpenApp(string identifier)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			jc.CallStatic("openApp", identifier);
		}
	}

	public static void OpenFacebook(string pageId, string pageName)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			jc.CallStatic("openFacebook", pageId, pageName);
		}
	}

	public static void FinishActivity()
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			jc.CallStatic("finishActivity");
		}
	}

	public static void ShowToast(string message)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			jc.CallStatic("showToast", message);
		}
	}

}
