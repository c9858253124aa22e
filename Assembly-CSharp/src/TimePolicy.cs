/*
 * Publishes each frame's delta time in the static dt during LateUpdate, using raw or smoothed time
 * according to a static policy that TogglePolicy flips.
 */
using UnityEngine;

public class TimePolicy : MonoBehaviour
{
    public const int POLICY_RAW = 0;
    public const int POLICY_SMOOTH = 1;
    static int policy = POLICY_SMOOTH;
    public static float dt;

    void LateUpdate()
    {
        dt = (policy == POLICY_RAW) ? Time.deltaTime : Time.smoothDeltaTime;
    }

    public static void TogglePolicy()
    {
        policy = (policy != POLICY_RAW) ? POLICY_RAW : POLICY_SMOOTH;
        Debug.Log("Policy = " + policy);
    }
}
