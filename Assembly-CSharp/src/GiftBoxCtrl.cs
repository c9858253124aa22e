/*
 * Drives a gift button that offers, in priority order, a coin gift box, a rewarded video, or a
 * random character roll that costs 100 coins, and hides itself when none applies. Prepare stores
 * the character list, subscribes to the coin-purchase and video-failure events, and activates the
 * object; OnEnable then calls ShowGiftIcon, which resets the visuals and picks the mode. A press
 * squeezes the box, and the release starts the OpenGift coroutine for the current mode. The
 * animating and OpeningGift flags block new presses until a mode finishes; in video mode,
 * ShowReward or OnIncentivizedFailed clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Screw;
using Actions;

public class GiftBoxCtrl : MonoBehaviour
{
    private GiftType giftType;
    public Image giftOutline;
    public Image bgGift;
    public Image giftIcon;
    public Image giftCharacterOpened;
    public Image giftCharacterRandom;
    public Text giftCoinText;
    public Sprite sGiftIcon;
    public Sprite sVideoIcon;
    public Sprite sRandomCharacterIcon;
    public GameObject giftDisable;
    private bool OpeningGift = false;
    private bool firstShow = false;
    private CharacterSource characterData;
    private bool disableGift = false;

    private enum GiftType
    {
        GIFT_BOX, WATCH_VIDEO, RANDOM_SCENE, NONE
    }

    public bool animating { get; private set; }
    /// <summary>
    /// The 100-coin threshold matches the price charged in GetRandomCharacter.
    /// </summary>
    private bool CanGetRandomCharacter
    {
        get
        {
            return Settings.GetCoin() >= 100;
        }
    }

    /// <summary>
    /// True only when there is no gift, no video, and fewer than 100 coins. It does not check the
    /// TimeCounter gift type that ShowGiftIcon tests first.
    /// </summary>
    public bool IsDisable
    {
        get
        {
            return (!GiftCounter.HasGift && !Screw.Heyzap.IsIncentivizedAvailable() && !CanGetRandomCharacter);
        }
    }

    /// <summary>
    /// Activating the object fires OnEnable, which shows the icon, so firstShow must be set before
    /// SetActive for the delayed entrance to run.
    /// </summary>
    public void Prepare(CharacterSource data)
    {
        this.characterData = data;
        this.firstShow = true;
        ListenEvent();
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        ShowGiftIcon();
    }

    private void ListenEvent()
    {
        EventManager.StartListening("EXIT_BUY_COIN", OnCoinBought);
        EventManager.StartListening("INCENTIVIZED_FAILED", OnIncentivizedFailed);
    }

    public void StopListenEvent()
    {
        EventManager.StopListening("EXIT_BUY_COIN", OnCoinBought);
        EventManager.StopListening("INCENTIVIZED_FAILED", OnIncentivizedFailed);
    }

    /// <summary>
    /// Each path refreshes the icon exactly once: activation refreshes it through OnEnable, and an
    /// already active object calls ShowGiftIcon directly.
    /// </summary>
    private void OnCoinBought(EventManager.EventParams param)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        else
            ShowGiftIcon();
    }

    /// <summary>
    /// Keeps the outline's spread effect looping by restarting it each time it reports completion.
    /// </summary>
    private void Update()
    {
        if (giftOutline.GetComponent<UISpread>().DoneAnimate)
            giftOutline.GetComponent<UISpread>().Reset();
    }

    /// <summary>
    /// Returns every child to its closed-box state. The coin text stays active but is hidden by
    /// zero scale until a reward or the video label scales it up.
    /// </summary>
    void Reset()
    {
        gameObject.SetActive(true);
        disableGift = false;
        giftDisable.SetActive(false);
        giftIcon.gameObject.SetActive(true);
        giftIcon.transform.localScale = Vector3.one;
        SetAlpha(giftIcon.gameObject, 1f);
        SetAlpha(bgGift.gameObject, 1f);
        giftCoinText.gameObject.SetActive(true);
        giftCoinText.transform.localScale = Vector3.zero;
        giftCoinText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30f, 0f);
        giftCharacterOpened.gameObject.SetActive(false);
        giftCharacterRandom.gameObject.SetActive(false);
        giftOutline.gameObject.SetActive(true);
        bgGift.gameObject.SetActive(true);
        bgGift.GetComponent<UISpread>().Reset();
        giftOutline.GetComponent<UISpread>().Reset();
        giftIcon.GetComponent<UIShaker>().Reset();
    }

    /// <summary>
    /// Labels the box with the current video reward, shown at 0.7 scale and placed below the icon
    /// instead of at Reset's (-30, 0).
    /// </summary>
    private void ShowVideoBox()
    {
        giftType = GiftType.WATCH_VIDEO;
        giftIcon.sprite = sVideoIcon;
        giftCoinText.text = "+" + Settings.CurrentVideoReward;
        giftCoinText.transform.localScale = Vector3.one * 0.7f;
        giftCoinText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-15, -160);
        Show();
    }

    private void ShowGiftBox()
    {
        giftType = GiftType.GIFT_BOX;
        giftIcon.sprite = sGiftIcon;
        Show();
    }

    /// <summary>
    /// Writes through a copy because Color is a struct and the Image's color must be reassigned for
    /// the change to take effect.
    /// </summary>
    private void SetAlpha(GameObject img, float a)
    {
        Color c = img.GetComponent<Image>().color;
        c.a = a;
        img.GetComponent<Image>().color = c;
    }

    private void ShowCharacterBox()
    {
        giftType = GiftType.RANDOM_SCENE;
        giftIcon.sprite = sRandomCharacterIcon;
        Show();
    }

    /// <summary>
    /// Collapses the whole box to zero scale, then grows and fades it in. Only the first show after
    /// Prepare waits 0.5 s; later shows start at once.
    /// </summary>
    private void Show()
    {
        giftIcon.SetNativeSize();
        transform.localScale = Vector3.zero;

        if (firstShow)
        {
            firstShow = false;
            StartCoroutine(
                Actions.Run.Sequence(
                    new Actions.DelayTime(0.5f),
                    new Actions.ScaleTo(transform, Vector3.one, 0.3f)
                )
            );
            StartCoroutine(
                Actions.Run.Sequence(
                    new Actions.DelayTime(0.5f),
                    new Actions.FadeUI(transform, 0.4f, true, true)
                )
                );
        }
        else
        {
            StartCoroutine(Actions.Run.RunAction(new Actions.ScaleTo(transform, Vector3.one, 0.3f)));
            StartCoroutine(Actions.Run.RunAction(new Actions.FadeUI(transform, 0.4f, true, true)));
        }
    }

    /// <summary>
    /// Example: with no timed gift, no video, no counted gift and 150 coins, the chain reaches the
    /// character box; with 50 coins it deactivates the object instead.
    /// </summary>
    private void ShowGiftIcon()
    {
        Reset();

        if (GiftCounter.CurrentGiftType == GiftCounter.GiftType.TimeCounter)
        {
            ShowGiftBox();
        }
        else if (Screw.Heyzap.IsIncentivizedAvailable())
        {
            ShowVideoBox();
        }
        else if (GiftCounter.HasGift)
        {
            ShowGiftBox();
            // A counted gift gets the same box sprite, drawn at 0.75 scale.
            giftIcon.transform.localScale = Vector3.one * 0.75f;
        }
        else if (CanGetRandomCharacter)
        {
            ShowCharacterBox();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Offers a re-roll only if the balance still covers another 100-coin roll after the last one.
    /// </summary>
    private void ShowReRandom()
    {
        if (CanGetRandomCharacter)
        {
            giftCharacterRandom.gameObject.SetActive(true);
            giftCharacterRandom.GetComponent<CanvasRenderer>().SetAlpha(1f);
            giftCharacterRandom.transform.localScale = Vector3.zero;
            StartCoroutine(Actions.Run.RunAction(new Actions.ScaleTo(giftCharacterRandom.transform, Vector3.one, 0.2f)));
        }
    }

    /// <summary>
    /// The box shrinks in 0.1 s while the re-roll button shrinks in 0.2 s, and the box is reset
    /// afterwards. ShowCharacterBox is called directly, so the random mode is kept without going
    /// through ShowGiftIcon's priority chain.
    /// </summary>
    public void OnTouch_ReRandomCharacter()
    {
        StartCoroutine(Actions.Run.RunAction(new Actions.ScaleTo(this.transform, Vector3.zero, 0.1f)));
        StartCoroutine(Actions.Run.Sequence(
            new Actions.ScaleTo(giftCharacterRandom.transform, Vector3.zero, 0.2f),
            new Actions.Function(Reset),
            new Actions.Function(ShowCharacterBox)
        ));
    }

    /// <summary>
    /// Gives press feedback. Setting animating here rejects further presses until the open sequence
    /// or a video result clears it.
    /// </summary>
    public void OnTouch_Gift_Begin()
    {
        if (giftIcon.IsActive() && !animating && !disableGift)
        {
            animating = true;
            giftIcon.GetComponent<UIShaker>().Pause();
            bgGift.GetComponent<UISpread>().StopAction();
            giftOutline.GetComponent<UISpread>().StopAction();
            StartCoroutine(Actions.Run.RunAction(new Actions.ScaleTo(giftOutline.transform, Vector3.zero, 0.07f)));
            StartCoroutine(Actions.Run.RunAction(new Actions.ScaleTo(bgGift.transform, Vector3.one * 0.95f, 0.07f)));
        }
    }

    /// <summary>
    /// OpeningGift prevents a second release from starting another OpenGift while one is running.
    /// </summary>
    public void OnTouch_Gift_End()
    {
        if (!OpeningGift)
        {
            // A disabled character box sends the player to the coin purchase flow instead of
            // opening.
            if (giftType == GiftType.RANDOM_SCENE && disableGift)
            {
                EventManager.TriggerEvent("ON_BUY_COIN_BEGIN", null);
            }
            else if (giftIcon.IsActive())
            {
                OpeningGift = true;
                giftIcon.GetComponent<UIShaker>().Resume();
                StartCoroutine(OpenGift());
            }
        }
    }

    private void OpenGiftDone()
    {
        bgGift.GetComponent<UISpread>().Reset();
        giftOutline.GetComponent<UISpread>().Reset();
    }

    /// <summary>
    /// Runs a timed script per mode. For a gift box: shake at 0 s, sound at 0.3 s, icon fades at
    /// 1.0 s, reward credited at 1.1 s, open sound at 1.2 s, and completion event and flags cleared
    /// at 1.5 s.
    /// </summary>
    private IEnumerator OpenGift()
    {
        if (giftType == GiftType.GIFT_BOX)
        {
            // OPEN SUSPENSE ICON, SHOW COIN REWARD
            giftIcon.GetComponent<UIShaker>().ShakeVibrate(0.02f, 5f, -5f);
            yield return new WaitForSeconds(0.3f);
            MainAudio.Main.PlaySound(TypeAudio.GiftShake);
            yield return new WaitForSeconds(0.7f);
            StartCoroutine(Actions.Run.Sequence(new Actions.FadeUI(giftIcon.transform, 0.1f, false, true), new Actions.Function(HideIcon)));
            yield return new WaitForSeconds(0.1f);
            // ConsumeGift's amount is shown and, with save set, added to the balance.
            SetRewardGiftCoin(GiftCounter.ConsumeGift(), true);
            StartCoroutine(Actions.Run.RunAction(new Actions.ScaleTo(giftCoinText.transform, Vector3.one, 0.3f)));
            StartCoroutine(Actions.Run.Sequence(
                new Actions.ScaleTo(giftOutline.transform, Vector3.one, 0.07f),
                new Actions.Function(OpenGiftDone)
            ));
            StartCoroutine(Actions.Run.RunAction(new Actions.ScaleTo(bgGift.transform, Vector3.one, 0.07f)));
            yield return new WaitForSeconds(0.1f);
            MainAudio.Main.PlaySound(TypeAudio.GiftOpen);
            yield return new WaitForSeconds(0.3f);

            // END
            EventManager.TriggerEvent("ON_COIN_REWARDED", null);
            this.animating = false;
            OpeningGift = false;
        }
        else if (giftType == GiftType.WATCH_VIDEO)
        {
            // SHOW VIDEO
            if (Screw.Heyzap.IsIncentivizedAvailable())
            {
                Screw.Heyzap.ShowIncentivized();
                MainAudio.Main.PlaySound(TypeAudio.Click);
                giftIcon.GetComponent<UIShaker>().ShakeVibrate(0.02f, 5f, -5f);
            }
            else
            {
                OnIncentivizedFailed(null);
            }
        }
        else if (giftType == GiftType.RANDOM_SCENE)
        {
            // The roll and its coin charge happen before the animation starts, so the result is
            // already stored when the character appears.
            GetRandomCharacter(characterData);
            giftIcon.GetComponent<UIShaker>().ShakeVibrate(0.02f, 5f, -5f);
            yield return new WaitForSeconds(0.3f);
            MainAudio.Main.PlaySound(TypeAudio.GiftShake);
            yield return new WaitForSeconds(0.7f);
            GameUtil.ScaleUI(this, giftIcon.gameObject, Vector3.one * 1.6f, 0.1f, null);
            StartCoroutine(Actions.Run.Sequence(
                new Actions.FadeUI(giftIcon.transform, 0.1f, false, true),
                new Actions.Function(HideIcon)
            ));
            yield return new WaitForSeconds(0.1f);
            giftOutline.gameObject.SetActive(false);
            bgGift.GetComponent<UISpread>().StopAction();
            giftCharacterOpened.gameObject.SetActive(true);
            giftCharacterOpened.transform.localScale = Vector3.zero;
            StartCoroutine(Actions.Run.RunAction(new Actions.ScaleTo(bgGift.transform, Vector3.zero, 0.1f)));
            StartCoroutine(Actions.Run.RunAction(new Actions.ScaleTo(giftCharacterOpened.transform, Vector3.one, 0.3f)));
            yield return new WaitForSeconds(0.1f);
            MainAudio.Main.PlaySound(TypeAudio.GiftOpen);
            EventManager.TriggerEvent("ON_COIN_REWARDED", null);
            // The flags are cleared before the 0.3 s wait, so the box is touchable again before
            // the re-roll button appears.
            this.animating = false;
            OpeningGift = false;
            yield return new WaitForSeconds(0.3f);
            ShowReRandom();
        }
    }

    private void HideIcon()
    {
        giftIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// ShowReward passes false, so this class does not add the video reward to the balance itself.
    /// </summary>
    private void SetRewardGiftCoin(int coin, bool save = false)
    {
        giftCoinText.text = "+" + coin;
        giftCoinText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30f, 0f);
        if (save)
            Settings.AddCoin(coin);
    }

    /// <summary>
    /// Ends the video flow: plays the open animation and shows the given amount. It does nothing
    /// unless the box is in video mode.
    /// </summary>
    public void ShowReward(int coin)
    {
        if (giftType == GiftType.WATCH_VIDEO)
        {
            MainAudio.Main.PlaySound(TypeAudio.GiftOpen);
            giftCoinText.transform.localScale = Vector3.zero;
            SetRewardGiftCoin(coin, false);
            StartCoroutine(Actions.Run.Sequence(
                new Actions.ScaleTo(giftOutline.transform, Vector3.one, 0.07f),
                new Actions.Function(OpenGiftDone)
            ));
            StartCoroutine(Actions.Run.RunAction(new Actions.ScaleTo(bgGift.transform, Vector3.one, 0.07f)));
            GameUtil.ScaleUI(this, giftIcon.gameObject, Vector3.zero, 0.1f, null);
            StartCoroutine(Actions.Run.Sequence(new Actions.FadeUI(giftIcon.transform, 0.1f, false, true), new Actions.Function(HideIcon)));
            StartCoroutine(Actions.Run.RunAction(new Actions.ScaleTo(giftCoinText.transform, Vector3.one, 0.3f)));
            this.animating = false;
            OpeningGift = false;
        }
    }

    /// <summary>
    /// Clears both busy flags and rebuilds the icon from scratch, which may choose a different mode
    /// or hide the box.
    /// </summary>
    public void OnIncentivizedFailed(System.Object param)
    {
        giftIcon.GetComponent<UIShaker>().Reset();
        this.animating = false;
        OpeningGift = false;
        ShowGiftIcon();
    }

    /// <summary>
    /// UnityEngine.Random.Range with ints excludes the upper bound, so the roll picks from index 3
    /// to Length - 1. Indices 0 to 2 are never rolled, and the array needs at least four entries.
    /// </summary>
    private void GetRandomCharacter(CharacterSource data)
    {
        int idx = UnityEngine.Random.Range(3, data.Characters.Length);
        ItemCtrl c = data.Characters[idx];
        // The roll costs 100 coins either way: here when the character is already owned, in
        // UnlockCharacter when it is new.
        if (Settings.IsCharacterUnlocked(c.id))
        {
            Settings.AddCoin(-100);
        }
        // Only when UnlockCharacter reports success is the character activated, the unlock event
        // raised and its image shown.
        bool result = Settings.UnlockCharacter(c.id);
        if (result)
        {
            Settings.SetActiveCharacter(c.id, true);
            EventManager.TriggerEvent("NEW_ITEM_UNLOCKED", null);
            // Takes the rolled item's main texture from its renderer's shared material and wraps
            // the full texture in a centre-pivoted sprite.
            Texture2D tex = (Texture2D)(c.GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTex"));
            giftCharacterOpened.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            ItemCtrl subItem = giftCharacterOpened.GetComponent<ItemCtrl>();
            subItem.id = c.id;
            subItem.onShop = false;
            subItem.LoadImg();
        }
    }
}
