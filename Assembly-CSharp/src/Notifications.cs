/*
 * Schedules and cancels local notifications through a Java class via Unity's Android bridge. Each
 * notification is keyed by an integer code, and a later Clear with the same code cancels it.
 */
using UnityEngine;

public class Notifications {
	
	public const int GIFT_CODE = 1;

	public static void Schedule (int code, long seconds, string message )
	{
		// The long delay is cast to int, so values above int.MaxValue seconds wrap around. The
		// title and icon name are fixed.
		NotificationAndroid.Schedule (code, (int) seconds, "Stony Road", message , "notification");
	}

	public static void Clear( int code )
	{
		NotificationAndroid.Cancel (code);
	}

}
class NotificationAndroid
{
	const string JavaClassName = "com.mellalin.screw.notification.Notification";

	public static void Schedule(int code, int seconds, string title, string message, string iconName)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			jc.CallStatic("schedule", code , seconds, title , message, iconName);
		}
	}

	public static void Cancel(int code)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			jc.CallStatic("cancel", code );
		}
	}

}
