/*
 * Scales this object at startup to exactly cover the main orthographic camera's view.
 */
using UnityEngine;

public class BgScale : MonoBehaviour {

	void Start () {
        Camera cam = Camera.main;
        float height = 2f * cam.orthographicSize;
        float width = height * cam.aspect;
        transform.localScale = new Vector3(width, height, 1);
    }
}
