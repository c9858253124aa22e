/*
 * Full-screen colour overlay used to cover scene reloads. Show fades it in over 0.3 s; Hide fades
 * it out over 0.5 s and then deactivates it. Each call first stops any fade still running.
 */
using UnityEngine;
using BaseFunc;
using Actions;
using UnityEngine.UI;

public class MenuFadeCtrl : MonoBehaviour {
    public Image bgColor;

    public void SetColor(Color c)
    {
        // Alpha is forced to 1 so the overlay covers fully, whatever colour is passed in.
        c.a = 1;
        bgColor.color = c;
    }

    public void Show()
    {
        // Stops a running Hide so its end can't deactivate the overlay again.
        StopAllCoroutines();
        gameObject.SetActive(true);
        GetComponent<CanvasRenderer>().SetAlpha(0);
        StartCoroutine(Run.RunAction(new FadeUI(transform, 0.3f)));
    }

    public void Hide()
    {
        StopAllCoroutines();
        if (!gameObject.activeSelf)
        {
            // Activated first, since a coroutine can't be started on an inactive object.
            gameObject.SetActive(true);
        }
        GetComponent<CanvasRenderer>().SetAlpha(1);
        StartCoroutine(Run.Sequence(new FadeUI(transform, 0.5f, false), new Function(DeActive)));
    }

    void DeActive()
    {
        gameObject.SetActive(false);
    }
}
