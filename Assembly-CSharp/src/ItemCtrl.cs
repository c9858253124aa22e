/*
 * Component on each character item that holds its id, display name, position index and unlock
 * flag. LoadImg, run on enable when an id is set, reads the unlock state from Settings. It sets
 * the material's _Alpha to 1 for unlocked items or 0.35 for locked ones. AnimateUnlock spins the
 * item, scales it down and back up, then marks it unlocked.
 */
using UnityEngine;
using BaseFunc;
using Actions;

public class ItemCtrl : MonoBehaviour
{
	public string name;
	public string id = string.Empty;
	public int Index;
	public bool unlocked;
	public bool onShop = true;

	public Texture GetTexture
	{
		get
		{
			return GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTex");
		}
	}

	private Vector2 anchorPos
	{
		get { return GetComponent<RectTransform>().anchoredPosition; }
	}

	void OnEnable()
	{
		if (!id.Equals (string.Empty)) {
			LoadImg ();
		}
	}

	public void LoadImg()
	{
		unlocked = Settings.IsCharacterUnlocked(id);

		if (unlocked)
			UnlockItem ();
		else
			SetOpacity (0.35f);
	}

	private void SetOpacity(float alpha)
	{
		alpha = Mathf.Clamp01(alpha);
		if (GetComponent<Renderer>() != null) {
			// Because this is sharedMaterial, the alpha change reaches every renderer that uses
			// the same material.
			Material mat = GetComponent<Renderer>().sharedMaterial;
			mat.SetFloat ("_Alpha", alpha);
		}
	}

	void UnlockItem()
	{
		SetOpacity (1);
	}

	public void AnimateUnlock()
	{
		MainAudio.Main.PlaySound(TypeAudio.GiftShake);

		StartCoroutine(Run.Sequence(
			new RotateTo(transform, transform.position, Vector3.up, 360 * 8, 1),
			new DelayTime(0.01f),
			new ScaleTo(transform, Vector3.zero, 0.1f), 
			new ScaleTo(transform, Vector3.one, 0.1f),
			new Function(BuyItemSuccess)
		));
	}

	void BuyItemSuccess()
	{
		UnlockItem();

        MainAudio.Main.PlaySound(TypeAudio.GiftOpen);
	}

}
