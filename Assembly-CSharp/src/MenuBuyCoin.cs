/*
 * Shows and hides the coin-purchase panel with staged fades, and forwards each pack button to a
 * Billing purchase call. Show tints the background with the current background color, then
 * AnimateShow reveals the back button, coin icon and bonus panel first, and the three pack buttons
 * one at a time. Hide fades the whole panel out and deactivates it at the end.
 */
using UnityEngine;
using System.Collections;
using BaseFunc;
using Actions;
using UnityEngine.UI;

public class MenuBuyCoin : MonoBehaviour {
	public GameObject pack1Btn;
	public GameObject pack2Btn;
	public GameObject pack3Btn;
	public GameObject bonusRemoveAdsPanel;
	public GameObject backBtn;
	public GameObject coinIcon;
	public GameObject bgColor;

	/// <summary>
	/// Timeline from Show, in scaled time: the back button, coin icon and bonus panel fade in at
	/// 0.2 s over 0.4 s, then packs 1, 2 and 3 appear at 0.4, 0.6 and 0.8 s.
	/// </summary>
	IEnumerator AnimateShow() 
	{
		// prepare
		pack1Btn.SetActive(false);
		pack2Btn.SetActive(false);
		pack3Btn.SetActive(false);
		// Opacity is set to 0 before reactivation so each FadeInUI starts from transparent.
		GameUtil.SetUIOpacity(pack1Btn, 0);
		GameUtil.SetUIOpacity(pack2Btn, 0);
		GameUtil.SetUIOpacity(pack3Btn, 0);

		backBtn.SetActive(false);
		coinIcon.SetActive(false);
		bonusRemoveAdsPanel.SetActive(false);

		yield return new WaitForSeconds(0.2f);
		backBtn.SetActive(true);
		coinIcon.SetActive(true);
		bonusRemoveAdsPanel.SetActive(true);
		StartCoroutine(Run.RunAction(new FadeUI(backBtn.transform, 0.4f)));
		StartCoroutine(Run.RunAction(new FadeUI(coinIcon.transform, 0.4f)));
		StartCoroutine(Run.RunAction(new FadeUI(bonusRemoveAdsPanel.transform, 0.4f)));

		yield return new WaitForSeconds(0.2f);
		pack1Btn.SetActive(true);
		GameUtil.FadeInUI(this, pack1Btn, 0.4f);

		yield return new WaitForSeconds(0.2f);
		pack2Btn.SetActive(true);
		GameUtil.FadeInUI(this, pack2Btn, 0.4f);

		yield return new WaitForSeconds(0.2f);
		pack3Btn.SetActive(true);
		GameUtil.FadeInUI(this, pack3Btn, 0.4f);
	}

	void ChangeColor() 
	{
		Color c = ColorController.Instance.GetBgColor;
		// Takes the shared background hue but keeps this image's own alpha.
		c.a = bgColor.GetComponent<Image>().color.a;
		bgColor.GetComponent<Image>().color = c;
	}

	public void Show() 
	{
		ChangeColor();
		gameObject.SetActive(true);
		bonusRemoveAdsPanel.SetActive(true);
		StartCoroutine(Run.RunAction(new FadeUI(bgColor.transform, 0.2f)));
		StartCoroutine(AnimateShow());
	}

	public void Hide()
	{
		if (gameObject.activeSelf)
		{
			// Alpha is reset to 1 so the fade-out starts fully visible. The active check keeps a
			// coroutine from being started on an inactive object.
			GetComponent<CanvasRenderer>().SetAlpha(1);
			StartCoroutine(Run.Sequence(new FadeUI(transform, 0.4f, false), new Function(DeActive)));
		}
	}

	void DeActive() 
	{
		gameObject.SetActive(false);
	}

	public void OnTouchPack1() 
	{
		Billing.BuyPackage1();
	}

	public void OnTouchPack2() 
	{
		Billing.BuyPackage2();
	}

	public void OnTouchPack3() 
	{
		Billing.BuyPackage3();
	}
}
