/*
 * Places the wait circle once, at start, from this panel's height.
 */
using UnityEngine;
using BaseFunc;
using Actions;
using UnityEngine.UI;

public class MenuWaitingCtrl : MonoBehaviour {
	public GameObject waitPanel;
	public GameObject waitCircle;

	void Start() 
	{
		float panelHeight = GetComponent<RectTransform>().rect.size.y;
		// For a 400-unit-high panel: (301 + 200 - 229.5) / 2 = 135.75.
		float distance = (301 + panelHeight/2 - 229.5f)/2;
		waitCircle.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, distance);
	}
}
