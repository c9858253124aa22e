using UnityEngine;

/// <summary>
/// The Java side of FileUtils: each call asks the activity for a folder path.
/// </summary>
class FileUtilsAndroid
{
	const string JavaClassName = "com.mellalin.screw.utils.FileUtils";

	public static string GetDocumentDirectory()
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			return jc.CallStatic<string>("getDocumentDirectory");
		}
	}

	public static string GetTemporaryDirectory()
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			return jc.CallStatic<string>("getTemporaryDirectory");
		}
	}

}
