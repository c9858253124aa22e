using System.Collections.Generic;
using UnityEngine;

////////////////////////////
/// - Phat sinh ngâu nhiên các loại số, trong danh sách,ngẫu nhiên
///////////////////////////

public class UMathsRan
{
    /// <summary>
    /// Flag ngâu nhiên. True 50%-50%
    /// </summary>
    public static bool Flag()
    {
        // The int Range excludes 99, so this gives 0..98. Of those, 50 of the 99 values return
        // true.
        return Random.Range(0, 99) < 50;
    }

    /// <summary>
    /// kiểm xem 1 số có trong một mảng hay k
    /// </summary>
    public static bool InList(int[] list, int num)
    {
        for (int i = 0; i < list.Length; i++)
        {
            if (num == list[i])
                return true;
        }

        return false;
    }

    /// <summary>
    /// kiểm xem 1 số có trong một mảng hay k
    /// </summary>
    public static bool InList(List<int> list, int num)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (num == list[i])
                return true;
        }

        return false;
    }

    /// <summary>
    /// Ngâu nhiên claas phần trăm
    /// </summary>
    public static int Percent()
    {
        // Returns 0..98.
        return Random.Range(0, 99);
    }

    /// <summary>
    /// Ngẫu nhiên 1 số int
    /// </summary>
    public static int Num(int min, int max)
    {
        // Adding one makes max inclusive for the int overload.
        return Random.Range(min, max + 1);
    }

    /// <summary>
    /// Ngẫu nhiên 1 số int khóo ngoại lệ
    /// </summary>
    /// <param name="except">Để tránh an index out off range</param>
    public static int Num(int min, int max, params int[] except)
    {
        int num;

        // Redraws until the number is not excepted. When min >= max it returns after one draw,
        // even if excepted. Otherwise at least one value in range must be outside except.
        do
        {
            num = Random.Range(min, max + 1);
        }
        while (min < max && InList(except, num));   //tránh vòng lặp vô tận

        return num;
    }

    /// <summary>
    /// Ngẫu nhiên 1 số trong list, bỏ qua list value
    /// </summary>
    public static int NumInList(int minIdx, int maxIdx, List<int> list, int exceptValue)
    {
        // Needs a non-empty list. Both indices are forced into its bounds.
        minIdx = Mathf.Clamp(minIdx, 0, list.Count - 1);
        maxIdx = Mathf.Clamp(maxIdx, 0, list.Count - 1);

        int idx;

        do
        {
            idx = Random.Range(minIdx, maxIdx + 1);
        }
        while (minIdx < maxIdx && list[idx] == exceptValue);

        return list[idx];
    }

    /// <summary>
    /// ngẫu nhiên 1 số kiểu 
    /// </summary>
    public static float Num(float min, float max)
    {
        return Random.Range(min, max);
    }

    /// <summary>
    /// Random 
    /// </summary>
    public static float Num(float min, float max, int step)
    {
        if (step > 1)
        {
            // Picks one of step evenly spaced values including both ends. For example, 0, 1, step
            // 5 gives 0, 0.25, 0.5, 0.75 or 1.
            return min + Random.Range(0, step) * (max - min) / (step - 1);
        }
        else
        {
            return Random.Range(min, max);
        }
    }
}
