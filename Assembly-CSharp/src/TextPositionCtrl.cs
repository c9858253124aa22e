/*
 * Keeps an icon just left of a text by setting the icon's x to the negative of the text's
 * preferred width minus 10, once at the end of the frame after enabling and again on each text
 * change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextPositionCtrl : MonoBehaviour
{
    public RectTransform icon;
    RectTransform rect {
        get { return GetComponent<RectTransform> (); }
    }
    Text text;

    void OnEnable ()
    {
        StartCoroutine (UpdateIconXAtEndOfFrame ());
    }

    void UpdateIconX()
    {
        Vector2 anchPos = icon.anchoredPosition;
        anchPos.x = -LayoutUtility.GetPreferredWidth (rect) - 10;
        icon.anchoredPosition = anchPos;
    }

    IEnumerator UpdateIconXAtEndOfFrame()
    { // fix position
        yield return new WaitForEndOfFrame ();

        UpdateIconX ();
    }

    public void OnTextChange()
    {
        UpdateIconX ();
    }
}
