/*
 * Builds file paths inside the app's document and temporary directories. Each directory is
 * requested once from the Android-side helper, then cached in a static field that later calls
 * reuse. The directory and the file name are joined with a forward slash.
 */
using UnityEngine;

public class FileUtils
{

	private static string temporaryDirectory;


	private static string documentDirectory = null;

	public static string GetDocumentDirectory() {
		if (documentDirectory == null) {
			documentDirectory = FileUtilsAndroid.GetDocumentDirectory();
		}
		return documentDirectory;		
	}

	public static string GetDocumentPath(string filename)
	{
		return GetDocumentDirectory () + "/" + filename;
	}

	public static string GetTemporaryDirectory()	{
		if (temporaryDirectory == null) {
			temporaryDirectory = FileUtilsAndroid.GetTemporaryDirectory();
		}
		return temporaryDirectory;
	}

	public static string GetTemporaryPath(string filename) {
		return GetTemporaryDirectory () + "/" + filename;	
	}
	 
}
