/*
 * Lays out a "new best" row (left icon, best icon, text, right icon) and plays its pop-in. On
 * enable it waits for the end of the frame so layout sizes are ready. It then places each element
 * left to right from their preferred widths and centres the row by shifting its own anchored x by
 * half the total width. ShowIconNewBest plays a sound and scales both side icons from zero to 1.3
 * over 0.2 s, then back to 1 over 0.1 s.
 */
using UnityEngine;
using System.Collections;
using BaseFunc;
using Actions;
using UnityEngine.UI;

public class BestScoreCtrl : MonoBehaviour
{
	public RectTransform iconLeft;
	public RectTransform iconRight;
	public RectTransform iconBest;
	public RectTransform text;

	public void ShowIconNewBest ()
	{
		iconLeft.gameObject.SetActive (true);
		iconRight.gameObject.SetActive (true);

		iconLeft.localScale = Vector3.zero;
		iconRight.localScale = Vector3.zero;

		MainAudio.Main.PlaySound (TypeAudio.NewBest);

		StartCoroutine(Run.Sequence (new ScaleTo (iconLeft.transform, Vector3.one * 1.3f, 0.2f), 
									new Function (() => {
										StartCoroutine(Run.RunAction (new ScaleTo (iconLeft.transform, Vector3.one, 0.1f)));
									})
								)
		);

		StartCoroutine(Run.Sequence (new ScaleTo (iconRight.transform, Vector3.one * 1.3f, 0.2f), 
			new Function (() => {
				StartCoroutine(Run.RunAction (new ScaleTo (iconRight.transform, Vector3.one, 0.1f)));
			})
		)
		);
	}

	private RectTransform rect { get { return GetComponent<RectTransform> (); }}

	void OnEnable ()
	{
		StartCoroutine (UpdatePositionAtEndOfFrame ());
	}

	IEnumerator UpdatePositionAtEndOfFrame ()
	{
		// Waiting until the end of the frame lets the layout system compute the preferred widths
		// before UpdatePosition reads them.
		yield return new WaitForEndOfFrame ();
		UpdatePosition ();
	}

	void UpdatePosition ()
	{
		float delta = 25f;

		// The side icons are switched on while they are measured and placed, then hidden again at
		// the end until ShowIconNewBest shows them.
		iconLeft.gameObject.SetActive (true);
		iconRight.gameObject.SetActive (true);

		Vector2 pos = iconLeft.anchoredPosition;
		pos.x += delta;
		pos.y = iconBest.anchoredPosition.y;
		iconBest.anchoredPosition = pos;

		pos.x += GetWidthUI (iconBest) + delta + 5f;
		text.anchoredPosition = pos;

		pos.x += GetWidthUI (text) + delta - 3f;
		pos.y = iconLeft.anchoredPosition.y;

		iconRight.anchoredPosition = pos;

		float width = pos.x + GetWidthUI (iconRight);
		pos = rect.anchoredPosition;
		// If the row ends at x = 400, the anchored x becomes -200, which centres the row on this
		// object's anchor.
		pos.x = -width * 0.5f;
		rect.anchoredPosition = pos;

		iconLeft.gameObject.SetActive(false);
		iconRight.gameObject.SetActive(false);
	}

	float GetWidthUI (RectTransform ui)
	{
		return LayoutUtility.GetPreferredWidth (ui);
	}
}
