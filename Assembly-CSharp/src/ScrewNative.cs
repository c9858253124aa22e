/// <summary>
/// Each lookup ignores its key and returns a default: 0, 0f or string.Empty.
/// </summary>
public class ScrewNative
{
    public static int GetNativeInt(string key)
    {
        return 0;
    }

    public static float GetNativeFloat(string key)
    {
        return 0f;
    }

    public static string GetNativeString(string key)
    {
        return string.Empty;
    }
}
