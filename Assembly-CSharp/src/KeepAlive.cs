/*
 * Keeps the first instance alive across scene loads and destroys any later copy when that copy
 * wakes.
 */
using UnityEngine;

public class KeepAlive : MonoBehaviour {
    private static bool _initialized;
    void Awake () {
        if (!_initialized)
        {
            DontDestroyOnLoad(gameObject);
            _initialized = true;
        }
        else
        {
            Destroy(gameObject);
        }
	}
}
