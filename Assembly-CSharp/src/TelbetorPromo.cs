/*
 * Opens a native Android promotion through a Java helper class, and only the first request does
 * so, because showCount stays above zero afterwards.
 */
using UnityEngine;
public class TelbetorPromo
{
	private static int showCount = 0;
	public static void RequestTelbetorPromo()
	{
		if(showCount!=0) return;
		showCount++;
		TelbetorPromotionAndroid.Show();
	}
}
class TelbetorPromotionAndroid
{
	public static void Show()
	{
		using(AndroidJavaClass helper = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
        {
            helper.CallStatic("showPromotion");
        }
	}
}
