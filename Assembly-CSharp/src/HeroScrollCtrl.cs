/*
 * Runs a horizontal character carousel driven by mouse or touch input. Prepare creates an instance
 * of every prefab from hippoSource in a row spaced by distance, then shifts the row so the active
 * character sits at SelectedPos. Update advances a state machine: a drag scrolls the row directly,
 * and on release the last step carries on as inertia that fades out. FitScrolling then snaps the
 * nearest item onto SelectedPos and returns to Idle, which refreshes the like and play buttons.
 * Every scroll goes through DoScroll, which clamps the row ends and reselects the item nearest
 * SelectedPos. Spin and Unlocking block new drags and the play and back actions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroScrollCtrl : MonoBehaviour
{
    public enum State
    {
		Invalid,
		Idle,
		HandScrolling,
		InertiaScrolling,
		FitScrolling,
		Spin,
		Unlocking
    }

	/// <summary>
	/// Drag gain: a drag across the full screen width moves the row by 14.4 units.
	/// </summary>
	private const float speed = 14.4f;
	private const float normalItemScale = 1f;
	private const float selectedItemScale = 1f;

	private Vector3 SelectedPos = new Vector3(0, 0, 0);
	/// <summary>
	/// Base scale of each item; the selection scale in UpdateSelectedItem is multiplied onto it.
	/// </summary>
	private Vector3 OriginalItemScale = new Vector3(1.6f, 1f, 1f) * 1.4f;
	
	public AlphaColorBackground bgColor;
	public float distance;
	public CharacterSource hippoSource;
	public Vector3 itemRotation;
	public ScrollSelectedOutlineCtrl selectedOutline;
	public Text characterName;
	public GameObject likeBtn;
	public GameObject playBtn;

	private List<GameObject> items;
	private Vector2 preTouchPos;
	private State state;

	private float fitSpeed;
	private GameObject selectedItem;
	private float scrollDx;

	private float inertiaDx;
	private float inertiaDuration;
	private float inertiaTimeCounter;

	/// <summary>
	/// DefInertiaSpeed sets how long inertia lasts, DefSpinSpeed is the row speed in units per
	/// second during Spin, and DefDelaySpinTime is the pause in seconds before each next spin
	/// target.
	/// </summary>
	private const float DefInertiaSpeed = 1;
	private const float DefSpinSpeed = 26;
	private const float DefDelaySpinTime = 0.5f;

	private float spinSpeed;
	private float delaySpinTimeCounter;
	private List<int> spinIndexs;
	private bool isNewUnlock;

    public void Prepare()
    {
		items = new List<GameObject>();

		foreach(var g in hippoSource.characters)
		{
            GameObject item = Instantiate(g);
            
			items.Add(item);

			item.transform.SetParent(transform);
			item.transform.localScale = OriginalItemScale;
			// Before recentring, item k sits at x = k * distance; with distance 2 the third item
			// is at x = 4. Index records the same order.
			item.transform.localPosition = SelectedPos + new Vector3((items.Count - 1) * distance, 0, 0);
			item.transform.rotation = Quaternion.Euler(itemRotation);
			item.layer = gameObject.layer;
            item.GetComponent<ItemCtrl>().Index = items.Count - 1;
        }

        // This call must come after the loop, because it measures every item's position.
        SetSelectedItemWithActiveCharacter(sound : false);

		Idle();
    }

	void OnEnable ()
	{
		bgColor.Reset();
	}

    public void SetSelectedItemWithActiveCharacter(bool sound = true)
    {
        string activeCharacter = Settings.GetActiveCharacter();

        // If no item has the active id, dx stays 0 and the row is left where Prepare placed it.
        float dx = 0;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].GetComponent<ItemCtrl>().id == activeCharacter)
            {
                dx = -items[i].transform.localPosition.x;
                break;
            }
        }

        for (int i = 0; i < items.Count; i++)
        {
            items[i].transform.localPosition += new Vector3(dx, 0, 0);
        }

        UpdateSelectedItem(sound);
    }

	private bool IsPointerOverGameObject()
	{
		return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0);
	}

    // Update is called once per frame
    void Update()
    {
        // A press that lands on a UI element does not start a drag.
        if(Input.GetMouseButtonDown(0) && !IsPointerOverGameObject())
    	{
    	    OnTouchBegin();
    	}
    	else if(Input.GetMouseButtonUp(0))
    	{
    	    OnTouchEnd();
    	}

    	if(state == State.HandScrolling)
    	{
    		// Converts the mouse movement of one frame into row units: a 100-pixel move on an
    		// 800-pixel-wide screen gives 100 / 800 * 14.4 = 1.8.
    		float dx = (Input.mousePosition.x - preTouchPos.x) / Screen.width * speed;
			preTouchPos = Input.mousePosition;
			DoScroll(dx);
    	}
    	else if(state == State.InertiaScrolling)
    	{
    		// The step of each frame fades linearly from inertiaDx to 0 over inertiaDuration, and
    		// then snapping begins. Snapping also begins early when DoScroll clamps the step to 0
    		// at a row end.
    		inertiaTimeCounter += Time.deltaTime;

    		// Update as Inertia
    		float dx = Mathf.Lerp(inertiaDx, 0, inertiaTimeCounter / inertiaDuration);
    		DoScroll(dx);

    		if(inertiaTimeCounter > inertiaDuration || scrollDx == 0)
    		{
    			FitScroll();
    		}
    	}
    	else if(state == State.FitScrolling)
    	{
    		float fitDx = fitSpeed * Time.deltaTime;
    		bool didEndFitSpeed = false;
    		// The product is positive only when this step would carry the item past SelectedPos.
    		// In that case the step is cut so the item lands exactly on SelectedPos, and the fit
    		// ends.
    		if((selectedItem.transform.localPosition.x + fitDx - SelectedPos.x) * fitDx > 0)
    		{
    			fitDx = SelectedPos.x - selectedItem.transform.localPosition.x;
    			didEndFitSpeed = true;
    		}

    		DoScroll(fitDx);

    		if(didEndFitSpeed)
    		{
    			Idle();
    		}
    	}
    	else if(state == State.Spin)
    	{
    		// Spin waits out delaySpinTimeCounter, then moves the item at spinIndexs[0] toward
    		// SelectedPos. When it arrives, that index is removed; if more remain, a pause starts
    		// and the direction is set toward the next target.
    		if(delaySpinTimeCounter > 0)
    		{
    			delaySpinTimeCounter -= Time.deltaTime;
    		}
    		else
    		{
    			bool didEndFitSpeed = false;
    			float fitDx = spinSpeed * Time.deltaTime;
    			float curX = items[spinIndexs[0]].transform.localPosition.x;
    			if((curX + fitDx - SelectedPos.x) * fitDx > 0)
    			{
    				fitDx = SelectedPos.x - curX;
    				spinIndexs.RemoveAt(0);

    				if(spinIndexs.Count > 0)
    				{
    					spinSpeed *= -1;
						delaySpinTimeCounter = DefDelaySpinTime;
						spinSpeed = items[spinIndexs[0]].transform.localPosition.x > SelectedPos.x? -DefSpinSpeed : DefSpinSpeed;
    					didEndFitSpeed = true;
    				}
    			}

    			DoScroll(fitDx);

    			// A shake plays on each landing that has another spin target after it.
    			if(didEndFitSpeed)
    			{
	    			GameUtil.ShakeGO(this, selectedItem, 0.05f, 0.25f);
    			}
    		}
    	}
    }

    public void Idle()
    {
    	state = State.Idle;
    	UpdateButtons();
    }

    /// <summary>
    /// Clamps the step so the first item never goes past x = 2 and the last never goes past x = -2.
    /// With items[0] at 1.5 and dx = 1, only 0.5 is applied. scrollDx keeps the step actually
    /// applied, and InertiaScroll reuses it as the release speed.
    /// </summary>
    private void DoScroll(float dx)
    {
    	scrollDx = dx;
    	if(dx > 0)
    	{
    		// move to right
    		if(items[0].transform.localPosition.x + dx > 2)
    		{
    			scrollDx = 2 - items[0].transform.localPosition.x;
    		}
    	}
    	else if(dx < 0)
    	{
    		// move to left
    		if(items[items.Count - 1].transform.localPosition.x + dx < -2)
    		{
    			scrollDx = -2 - items[items.Count - 1].transform.localPosition.x;
    		}
    	}

    	for(int i = 0; i < items.Count; i++)
    	{
    		items[i].transform.localPosition += new Vector3(scrollDx, SelectedPos.y, SelectedPos.z);
    	}

        UpdateSelectedItem(sound: true);
    }

    private void OnTouchBegin()
    {
    	// Presses during Spin or Unlocking are ignored.
    	if(state != State.Spin && state != State.Unlocking)
    	{
    		HandScroll();
    	}
    }

    private void OnTouchEnd()
    {
    	if(state == State.HandScrolling)
    	{
    		InertiaScroll();
    	}
    }

    private void HandScroll()
    {
    	state = State.HandScrolling;
		preTouchPos = Input.mousePosition;
		selectedOutline.AnimateOnStartScroll();
		playBtn.SetActive(false);
		likeBtn.SetActive(false);
    }

    private void InertiaScroll()
    {
    	// inertiaDuration = |step| / 2.5, capped at 0.4 s, so a last step of 0.5 gives 0.2 s. A
    	// last step of zero skips inertia and snaps at once.
    	if(scrollDx != 0)
    	{
    		state = State.InertiaScrolling;
    		inertiaTimeCounter = 0;
    		inertiaDx = scrollDx;
    		inertiaDuration = Mathf.Min(Mathf.Abs(inertiaDx / (DefInertiaSpeed * 2.5f)), 0.4f);
    	}
    	else
    	{
    		FitScroll();
    	}
    }

    /// <summary>
    /// Snapping moves at a fixed 3 units per second toward SelectedPos, and the outline animation
    /// gets the same time: an item 0.6 away takes 0.2 s.
    /// </summary>
    private void FitScroll()
    {
        UpdateSelectedItem(sound: true);
    	
    	float delta = Vector3.Distance(selectedItem.transform.localPosition, SelectedPos);

		if(delta > 0)
		{
			state = State.FitScrolling;
			fitSpeed = (selectedItem.transform.localPosition.x > SelectedPos.x)? -3 : 3;
			selectedOutline.AnimateOnEndScroll(Mathf.Abs(delta / fitSpeed));
		}
		else
		{
			Idle();
			selectedOutline.AnimateOnEndScroll(0.15f);
		}
    }

    public ItemCtrl SelectedItem
    {
		get
		{
			// When the selected item is CHARACTER_1, a random unlocked item other than CHARACTER_1
			// is returned instead. If nothing is selected yet, the first item is returned.
			if (selectedItem != null)
			{
				if(selectedItem.GetComponent<ItemCtrl>().id.Equals("CHARACTER_1"))
				{
					return GetRandomUnlockedItem();
				}
				return selectedItem.GetComponent<ItemCtrl>();
			}
			return items[0].GetComponent<ItemCtrl>();
		}
    }

    /// <summary>
    /// Needs at least one unlocked item other than CHARACTER_1, since it keeps drawing random
    /// indices until it finds one.
    /// </summary>
    private ItemCtrl GetRandomUnlockedItem()
	{
		int index = 0;
		ItemCtrl item = null;

		do
		{
			index = Random.Range (0, items.Count);
			item = items [index].GetComponent<ItemCtrl> ();
		}
		while(item.id.Equals("CHARACTER_1") || !Settings.IsCharacterUnlocked(item.id));

		return item;
	}

    private void UpdateSelectedItem(bool sound = true)
    {
        GameObject prevItem = selectedItem;
    	// Linear search for the item nearest SelectedPos; on a tie, the earlier item is kept.
    	selectedItem = items[0];

    	for(int i = 0; i < items.Count; i++)
    	{
    		float dItem = Vector3.Distance(SelectedPos, items[i].transform.localPosition);
    		float dSelectedItem = Vector3.Distance(SelectedPos, selectedItem.transform.localPosition);
    		if (dItem < dSelectedItem)
    		{
				selectedItem = items[i];
    		}
    	}

		float deltaDistance = Vector3.Distance(SelectedPos, selectedItem.transform.localPosition);

		// Scale item to distance of SelectedPos
		// When item is at SelectedPos, it will scale equal selectedItemScale
		// When item is at distance of distance variable, it will scale equal normalItemScale
		float scale = ((distance - deltaDistance) * (selectedItemScale - normalItemScale)) / distance + normalItemScale;
		// With both scale constants equal to 1, this always gives 1, so the selected item stays at
		// OriginalItemScale.
		scale = Mathf.Clamp(scale, normalItemScale, selectedItemScale);
		selectedItem.transform.localScale = OriginalItemScale * scale;

        // The name and the spin sound update only when the selection changes, and the sound is not
        // restarted while it is still playing.
        if (prevItem != selectedItem)
        {
            characterName.text = selectedItem.GetComponent<ItemCtrl>().name;
			if(sound && !MainAudio.Main.IsPlayingSound(TypeAudio.Spin))
				MainAudio.Main.PlaySound(TypeAudio.Spin);
        }
    }

	/// <summary>
	/// Holds the Unlocking state for the whole animation: a 0.5 s pause, then an eight-turn spin
	/// over 1 s for a new unlock, then a 0.1 s pop to 1.2x and back. After that the item reloads
	/// its image and the carousel goes Idle.
	/// </summary>
	private IEnumerator AnimateUnlock()
	{
		state = State.Unlocking;
		selectedOutline.AnimateOnEndScroll(0.15f);
		ItemCtrl character = selectedItem.GetComponent<ItemCtrl>();

		UpdateSelectedItem();

		yield return new WaitForSeconds(0.5f);

		if(isNewUnlock)
		{
			// Animate shake gift
			MainAudio.Main.PlaySound(TypeAudio.GiftShake);
			GameUtil.RotateGO(this, selectedItem, Vector3.up, 360 * 8, 1, null);
			yield return new WaitForSeconds(1);
		}

		//show image
		GameUtil.ScaleGO(this, selectedItem, 0.1f, OriginalItemScale * selectedItemScale * 1.2f, 0);
		yield return new WaitForSeconds(0.1f);
		GameUtil.ScaleGO(this, selectedItem, 0.1f, OriginalItemScale * selectedItemScale, 0);

		MainAudio.Main.PlaySound(TypeAudio.GiftOpen);

		character.LoadImg();
		Idle();
	}

	/// <summary>
	/// The like button shows only for a locked CHARACTER_2, any unlocked item shows play, and other
	/// locked items show neither.
	/// </summary>
	private void UpdateButtons()
	{
		ItemCtrl character = selectedItem.GetComponent<ItemCtrl>();
		if(character.id == "CHARACTER_2" && !Settings.IsCharacterUnlocked(character.id))
		{
			// show like button
			likeBtn.SetActive(true);
			playBtn.SetActive(false);
		}
		else if(Settings.IsCharacterUnlocked(character.id))
		{
			// show buy/play button
			likeBtn.SetActive(false);
			playBtn.SetActive(true);
		}
		else
		{
			// hide all
			likeBtn.SetActive(false);
			playBtn.SetActive(false);
		}
	}
	

    public void OnTouchPlayBtn()
    {
        ItemCtrl character = selectedItem.GetComponent<ItemCtrl>();

        // Makes the selection the active character only if it is unlocked, not already active, and
        // no spin or unlock is running.
        if (state != State.Spin && state != State.Unlocking && Settings.IsCharacterUnlocked(character.id) && !Settings.GetActiveCharacter().Equals(selectedItem.GetComponent<ItemCtrl>().id))
        {
            Settings.SetActiveCharacter(character.id);
        }
    }

    public void OnTouchLikeBtn()
    {
		// Set before the coroutine starts, so AnimateUnlock plays its spin step. GiveCharacter
		// also runs first, so the later LoadImg reads the item as unlocked.
		isNewUnlock = true;
		Utils.OpenFacebook(GameConfig.FACEBOOK_PAGE_ID, "telbetorgames");

		Settings.GiveCharacter(selectedItem.GetComponent<ItemCtrl>().id);

		// play animation

		StartCoroutine(AnimateUnlock());
    }

	public void OnTouchBackBtn()
	{
        // Uses the same rule as the play button: the selection becomes active only when it is
        // unlocked and not already active.
        if (state == State.Spin || state == State.Unlocking) return;
        if (Settings.IsCharacterUnlocked(selectedItem.GetComponent<ItemCtrl>().id) && !Settings.GetActiveCharacter().Equals(selectedItem.GetComponent<ItemCtrl>().id))
        {
            Settings.SetActiveCharacter(selectedItem.GetComponent<ItemCtrl>().id);
        }
    }
}
