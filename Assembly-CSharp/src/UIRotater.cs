/*
 * Spins a UI element continuously around one local axis at speed degrees per second, using
 * unscaled time so it keeps turning while the game's time scale is zero or slowed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRotater : MonoBehaviour
{
    public enum Axis
    {
        X,
        Y,
        Z
    }

    public float speed;
    public Axis axis;

    RectTransform rectTransform;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        float delta = speed * Time.unscaledDeltaTime;
        switch (axis)
        {
            case Axis.X:
                rectTransform.Rotate(delta, 0, 0);
                break;
            case Axis.Y:
                rectTransform.Rotate(0, delta, 0);
                break;
            default:
                rectTransform.Rotate(0, 0, delta);
                break;
        }
    }
}
