/*
 * Static front end for leaderboard services: each GameCenter call forwards to GameCenterAndroid,
 * which calls a static method of a Java class through Unity's Android bridge. Score posting and
 * leaderboard display both use the one fixed leaderboard ID. Nothing is cached, because each call
 * creates and disposes its own AndroidJavaClass.
 */
using UnityEngine;

public class GameCenter
{


	public const string DEFAULT_LEADERBOARD = "LEADERBOARD_ID_PLACEHOLDER";
	private static bool _initialized = false;

	public static void Authentication()
	{
		GameCenterAndroid.Authentication();
	}

	public static void PostScore(long score)
	{
		GameCenterAndroid.PostScore (DEFAULT_LEADERBOARD, score);
	}

	public static void ShowLeaderBoard()
	{
		GameCenterAndroid.ShowLeaderBoard(DEFAULT_LEADERBOARD);
	}
		
}

class GameCenterAndroid
{
	#region Android Specific
	const string JavaClassName = "com.mellalin.screw.gameservice.GameService";

	public static void Authentication()
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			jc.CallStatic("login");
		}
	}

	public static void PostScore( string leaderboard , long score )
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			// Unity matches arguments to the Java method signature by their C# types, so the score
			// arrives on the Java side as a long.
			jc.CallStatic("submitScore", leaderboard , score);
		}
	}

	public static void ShowLeaderBoard(string leaderboard)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass(JavaClassName))
		{
			jc.CallStatic("showLeaderboard", leaderboard );
		}
	}

	#endregion


}
