/*
 * Coroutine helper that waits in real time, so it keeps counting while Time.timeScale is 0, then
 * invokes an optional callback.
 */
using System.Collections;

public class TimeUtils
{
    public delegate void Callback0();

    public static IEnumerator WaitForRealSeconds(float time, Callback0 callback = null)
    {
        float start = UnityEngine.Time.realtimeSinceStartup;
        while (UnityEngine.Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }

        if (callback != null) {
            callback();    
        }
    }
}
