/*
 * Animates a Text from one integer to another over a duration, optionally after a delay and with a
 * counting sound started before and stopped after, and repositions the icon through
 * TextPositionCtrl whenever the shown number changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UICounter : MonoBehaviour
{

    Text textCounter;

    // Use this for initialization
    void Start()
    {
        textCounter = GetComponent<Text>();
    }

    public void StartCounting(int fromValue, int toValue, bool withSound = true, float duration = 0.5f, float delay = 0)
    {
        // Start has not run on an object that was never active.
        textCounter = GetComponent<Text>();
        // A coroutine cannot start on an inactive object, so the final value is shown at once
        // instead.
        if (gameObject.activeSelf)
            StartCoroutine(StartCounterCoin(fromValue, toValue, duration, withSound, delay));
        else
        {
            SetText(toValue);
        }
    }

    private IEnumerator StartCounterCoin(int fromValue, int toValue, float duration, bool withSound, float delay)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        if (withSound)
            MainAudio.Main.PlaySound(TypeAudio.Counting);

        float t = 0;
        int preValue = fromValue;
        while (t < duration)
        {
            t += Time.deltaTime;
            // The cast truncates: counting 0 to 10 over 0.5 seconds shows 5 at t = 0.26.
            int value = (int)Mathf.Lerp(fromValue, toValue, t / duration);
            if (value != preValue)
            {
                SetText(value);
                preValue = value;
            }
            yield return null;
        }
        // Frame steps can overshoot, so the exact target is written at the end.
        SetText(toValue);

        if (withSound)
            MainAudio.Main.StopSound(TypeAudio.Counting);
    }

    void SetText(int value)
    {

        textCounter.text = value.ToString();
        textCounter.GetComponent<TextPositionCtrl> ().OnTextChange ();
    }


}
