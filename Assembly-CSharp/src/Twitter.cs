using UnityEngine;


public class Twitter
{

	public enum ServiceType
	{
		Twitter , Weibo
	}

	/// <summary>
	/// Sends a tweet.
	/// </summary>
	/// <param name="serviceType">Service type.</param>
	/// <param name="message">Message.</param>
	/// <param name="imagePath">Image path.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public static void Tweet(ServiceType serviceType, string message, string imagePath, float x = 0.5f, float y = 0.0f)
	{
		// The enum is cast to int, so Twitter is 0 and Weibo is 1; reordering ServiceType changes
		// what Java receives.
		TwitterAndroid.tweet((int)serviceType, message, imagePath);
	}		
}

class TwitterAndroid
{
	#region Android Specific

	public static void tweet(int serviceType, string message, string imagePath)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass("com.mellalin.screw.twitter.Twitter"))
		{
			jc.CallStatic("tweet", serviceType, message, imagePath);
		}
	}


	#endregion
}
