/*
 * Decides whether the player has a coin gift waiting, either a daily gift or one for every
 * fifteenth play, keeping it in static state and in Settings as a pending gift. CheckGift must run
 * before HasGift, CurrentGiftType or CurrentGiftValue mean anything; ConsumeGift then records the
 * daily timestamp and clears the pending gift. TimeToNextGift and ScheduleNotification read the
 * same stored timestamp.
 */
using UnityEngine;
using System;

public class GiftCounter
{
    private const int SceneCost = 100;
    public const long GiftTimeSeconds = (1 * 24 * 60 * 60);
    public const int GiftPlayCount = 15;
    private const int TimeCounterBonusCoinMin = 75, TimeCounterBonusCoinMax = 135;
    private const int PlayCounterBonusCoinMin = 6, PlayCounterBonusCoinMax = 10;

    public enum GiftType
    {
        Empty,
        TimeCounter,
        PlayCounter,
    }
    static GiftType currentGiftType;
    static int currentGiftValue;

    public GiftCounter()
    {
       
    }

    public static bool CheckGift()
    {
        currentGiftType = GiftType.Empty;
        currentGiftValue = 0;

        long lastGiftTime = Settings.GetLastGiftTime();
        // A zero timestamp means no gift was ever taken; the first one draws 100 to 134 coins,
        // since Unity's integer Random.Range excludes its maximum.
        if (lastGiftTime == 0)
        {
            currentGiftType = GiftType.TimeCounter;
            currentGiftValue = UnityEngine.Random.Range(SceneCost, TimeCounterBonusCoinMax);
        }
        else
        {
            // Stored times are DateTime ticks, so their difference converts straight to a
            // TimeSpan.
            TimeSpan time = TimeSpan.FromTicks(DateTime.Now.Ticks - lastGiftTime);
            if (time.TotalSeconds > GiftTimeSeconds)
            {
                currentGiftType = GiftType.TimeCounter;
                currentGiftValue = GiftValue(currentGiftType);
            }
        }

        // A play count that is a multiple of 15, including zero, earns a play gift only when no
        // daily gift is due.
        if (currentGiftType == GiftType.Empty && Settings.GetPlayCount() % GiftCounter.GiftPlayCount == 0)
        {
            currentGiftType = GiftType.PlayCounter;
            currentGiftValue = GiftValue(currentGiftType);
        }

        int giftType;
        int pendingGiftValue = Settings.GetPendingGift(out giftType);

        // A pending gift from an earlier check wins if it is worth more than the new one; if
        // nothing new is due, the pending gift alone is offered.
        if (currentGiftType != GiftType.Empty && pendingGiftValue > 0)
        {
            if (pendingGiftValue > currentGiftValue)
            {
                currentGiftType = (GiftType)giftType;
                currentGiftValue = pendingGiftValue;
            }
        }
        else if (pendingGiftValue > 0)
        {
            currentGiftType = (GiftType)giftType;
            currentGiftValue = pendingGiftValue;
        }

        if (currentGiftType != GiftType.Empty)
        {
            Settings.SetPendingGift(currentGiftValue, (int)currentGiftType);
        }

        return currentGiftType != GiftType.Empty;
    }

    public static int ConsumeGift()
    {
        // Only a daily gift restarts the one-day wait; the value stays readable after consuming.
        if (currentGiftType == GiftType.TimeCounter)
        {
            Settings.SetLastGiftTime(DateTime.Now.Ticks);
        }

        currentGiftType = GiftType.Empty;
        Settings.ClearPendingGift();

        return currentGiftValue;
    }

    private static int GiftValue(GiftType type)
    {
        int coin = 0;

        switch (type)
        {
            case GiftType.PlayCounter:
                // Play gifts draw 6 to 9 coins and daily gifts 75 to 134.
                coin = UnityEngine.Random.Range(PlayCounterBonusCoinMin, PlayCounterBonusCoinMax);
                break;
            case GiftType.TimeCounter:
                coin = UnityEngine.Random.Range(TimeCounterBonusCoinMin, TimeCounterBonusCoinMax);
                break;
        }

        return coin;
    }

    public static long TimeToNextGift()
    {
        long lastGiftTime = Settings.GetLastGiftTime();
        long currentTime = DateTime.Now.Ticks;
        
        TimeSpan time = TimeSpan.FromTicks(currentTime - lastGiftTime);
        // A gift taken 20 hours ago leaves 86400 − 72000 = 14400 seconds; a negative result means
        // a gift is already due.
        return GiftTimeSeconds - (long)time.TotalSeconds;
    }

    public static void ScheduleNotification()
    {
        long time = TimeToNextGift ();
        if (time > 0)
            Notifications.Schedule (Notifications.GIFT_CODE, time, LocalizeMessage.Instance.GetLocalized ("NOTIFICATION").text);
    }

    public static bool HasGift
    {
        get{ return currentGiftType != GiftType.Empty; }
    }

    public static GiftType CurrentGiftType
    {
        get{ return currentGiftType; }
    }

    public static int CurrentGiftValue
    {
        get{ return currentGiftValue; }
    }

    public static bool CheckWinnerHippo()
    {
        return Settings.GetCoin () >= SceneCost;
    }

}
