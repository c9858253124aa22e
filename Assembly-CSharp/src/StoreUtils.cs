/*
 * Static wrappers that open a store page through StoreUtilsAndroid; all three pass only appId to
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreUtils
{
    public static void OpenStore(string appId)
    {
        StoreUtilsAndroid.openStore(appId);
    }
    public static void OpenInGameStore(string appId)
    {
        StoreUtilsAndroid.openStore(appId);
    }
    public static void OpenAppOrInGameStore(string identifier, string appId)
    {
        StoreUtilsAndroid.openAppOrInGameStore(appId);
    }
}
