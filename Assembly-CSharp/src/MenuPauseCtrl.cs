/*
 * Pause menu that is shown and hidden by switching its object on and off.
 */
using UnityEngine;
using BaseFunc;
using Actions;
using UnityEngine.UI;

public class MenuPauseCtrl : MonoBehaviour {

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
