/*
 * Drives the game's menus as an object that persists across scene reloads. It listens on the
 * EventManager for score, coin, purchase, pause and game-over events, and moves between the home,
 * playing, paused and game-over states. Update reads taps and the Escape key according to the
 * current state and calls BeginGame, PauseGame, ResumeGame or the back handlers. GameOver hands
 * the score to the game-over menu, and the home button fades out, reloads the play scene and calls
 * Reset to return to the home layout. The coin label is shared: it is reparented between the
 * game-over and buy-coin menus, and lastCoinValue tracks what it last showed so that gains can be
 * counted up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Actions;
using BaseFunc;
using UnityEngine.EventSystems;
using System.Collections.Generic;

// controll all menu in game.
public class MainMenuCtrl : MonoBehaviour
{
    #region Variable
    /// <summary>
    /// Score of the current run. It is static so other code can read it, but only SetScore in this
    /// class writes it.
    /// </summary>
    public static int scoreValue { get; private set; }
    public MenuHomeCtrl menuHome;
    public MenuGameOverCtrl menuGameOver;
    public MenuCharacterCtrl menuCharacter;
    public MenuBuyCoin menuBuyCoin;
    public MenuWaitingCtrl menuWaiting;
    public MenuPauseCtrl menuPause;
    public MenuFadeCtrl menuFade;
    public GameObject tutorial;
    public Text scoreText;
    public Text coinText;
    public Material uiMaterial;
    /// <summary>
    /// Coin count the label last showed; UpdateCoinText compares against it to choose between
    /// counting up and snapping to the new value.
    /// </summary>
    private int lastCoinValue;

    /// <summary>
    /// GAME_NEW marks the fade before the scene reload. Update's switch has no case for it, so taps
    /// and Escape are ignored until Reset sets GAME_HOME.
    /// </summary>
    private enum State 
    {
        GAME_HOME,
        GAME_PLAYING,
        GAME_PAUSE,
        GAME_OVER,
        GAME_NEW
    }
    private State state;
    /// <summary>
    /// Only PauseGame sets this, and only from GAME_PLAYING, so ResumeGame always restores
    /// GAME_PLAYING.
    /// </summary>
    private State prePauseState;
    #endregion

    private void Awake()
    {
        // Keeps the menu alive when LoadScene replaces the play scene, both here and in
        // LoadNewGame.
        DontDestroyOnLoad(this);
        SceneManager.LoadScene("PlayScenes");
    }

    private void OnEnable() 
    {
        // Each handler registered here has a matching StopListening in OnDisable. Adding an event
        // needs both lines so that a disabled menu gets no calls.
        EventManager.StartListening("ON_EARN_SCORE", OnEarnScore);
        EventManager.StartListening("ON_COIN_REWARDED", OnCoinRewarded);
        EventManager.StartListening("NEW_ITEM_UNLOCKED", OnNewItemUnlock);
        EventManager.StartListening("ON_GAME_OVER", OnGameOver);
        EventManager.StartListening("ON_GAME_PAUSE", OnGamePause);
        EventManager.StartListening("PURCHASE_START", OnPurchaseStart);
        EventManager.StartListening("PURCHASE_FINISH", OnPurchaseFinish);
        EventManager.StartListening("ON_BUY_COIN_BEGIN", OnBuyCoinBegin);
        EventManager.StartListening("COIN_BOUGHT", OnCoinBought);
        EventManager.StartListening("ON_NATIVE_MESSAGE", OnNativeMessage);
    }

    private void OnDisable()
    {
        EventManager.StopListening("ON_EARN_SCORE", OnEarnScore);
        EventManager.StopListening("ON_COIN_REWARDED", OnCoinRewarded);
        EventManager.StopListening("NEW_ITEM_UNLOCKED", OnNewItemUnlock);
        EventManager.StopListening("ON_GAME_PAUSE", OnGamePause);
        EventManager.StopListening("ON_GAME_OVER", OnGameOver);
        EventManager.StopListening("PURCHASE_START", OnPurchaseStart);
        EventManager.StopListening("PURCHASE_FINISH", OnPurchaseFinish);
        EventManager.StopListening("ON_BUY_COIN_BEGIN", OnBuyCoinBegin);
        EventManager.StopListening("COIN_BOUGHT", OnCoinBought);
        EventManager.StopListening("ON_NATIVE_MESSAGE", OnNativeMessage);
    }

    #region receive message from external.
    private void OnPurchaseStart(EventManager.EventParams param) 
    {
        menuWaiting.gameObject.SetActive(true);
    }

    private void OnPurchaseFinish(EventManager.EventParams param) 
    {
        menuWaiting.gameObject.SetActive(false);
        UpdateCoinText();
    }

    private void OnEarnScore(EventManager.EventParams param)
    {
        SetScore(scoreValue + 1);
    }

    private void OnCoinRewarded(EventManager.EventParams param) 
    {
        // A null param counts as a zero reward; any other param must be a CoinRewardedEventParams
        // or the cast throws.
        int reward = param != null ? ((CoinRewardedEventParams)param).rewardedCoin : 0;
        menuGameOver.ShowGiftRewarded(reward);
        UpdateCoinText();
    }

    private void OnCoinBought(EventManager.EventParams param)
    {
        UpdateCoinText();
    }

    private void OnBuyCoinBegin(EventManager.EventParams param) 
    {
        ShowMenuBuyCoin();
    }

    private void OnNewItemUnlock(EventManager.EventParams param) 
    {
        SetActiveItem();
        // not update coin count
        UpdateCoinText(false);
    }

    private void OnNativeMessage(EventManager.EventParams param) 
    {
        // The param must be a NativeMessageEventParams. Only "PromotionDidShow" is acted on, and
        // PauseGame ignores it unless a run is in progress.
        string message = ((EventManager.NativeMessageEventParams)param).message;
        if (message == "PromotionDidShow") 
        {
            PauseGame();
        }
    }
    #endregion
    void SetScore(int score)
    {
        scoreValue = score;
        scoreText.text = scoreValue.ToString();
    }

    /// <summary>
    /// Counts up only when coins rose and count is true. With last 10 and new 15, UICounter counts
    /// from 10 to 15; with last 15 and new 12, or with count false, the text is set straight to the
    /// new value. lastCoinValue takes the new balance in both branches.
    /// </summary>
    void UpdateCoinText(bool count = true)
    {
        int newCoin = Settings.GetCoin();
        if (lastCoinValue >= newCoin || !count) 
        {
            lastCoinValue = newCoin;
            SetCoinText(lastCoinValue);
        }
        else 
        {
            coinText.GetComponent<UICounter>().StartCounting(lastCoinValue, newCoin);
            lastCoinValue = newCoin;
        }
    }

    void SetCoinText(int value) 
    {
        coinText.text = value.ToString();
        // TextPositionCtrl is told after each direct text change; in the counting branch the label
        // is left to UICounter.
        coinText.GetComponent<TextPositionCtrl>().OnTextChange();
    }

    void SetCoinTextX(float x) 
    {
        // Only x changes; y keeps the label's current anchored height under its parent.
        Vector2 newPos = coinText.GetComponent<RectTransform>().anchoredPosition;
        newPos.x = x;
        coinText.GetComponent<RectTransform>().anchoredPosition = newPos;
    }

    // coin text need to set new Pos when player go to menuGameOver
    // coin text will finish count at position hide by Panel bottom.

    private void OnGameOver(EventManager.EventParams param) 
    {
        GameOver();
    }

    private void OnGamePause(EventManager.EventParams param) 
    {
        PauseGame();
    }

    void Start() 
    {
        // Runs before Reset, which reads CharacterSource and SelectedItem from the character
        // menu's scroll control.
        menuCharacter.PrepareActiveItem();
        menuFade.SetColor(ColorController.Instance.GetBgColor);
        Reset();
        // change material for UI
        Image[] imgs = GetComponentsInChildren<Image>(true);
        foreach (Image img in imgs) 
        {
            img.material = uiMaterial;
        }
        Text[] texts = GetComponentsInChildren<Text>(true);
        foreach (Text text in texts) 
        {
            text.material = uiMaterial;
        }
    }


    // Reset to start a new game.
    void Reset()
    {
        // Called from Start and, after a home-button reload, from the OnTouch_HomeBtn sequence;
        // puts every menu back into its home layout.
        gameObject.SetActive(true);
        menuHome.gameObject.SetActive(true);
        menuGameOver.gameObject.SetActive(false);
        menuCharacter.gameObject.SetActive(false);
        menuBuyCoin.gameObject.SetActive(false);
        menuWaiting.gameObject.SetActive(false);
        // Marks the game-over menu as animating now, so its Animating flag blocks game-over taps
        // until its next show finishes.
        menuGameOver.Prepare(menuCharacter.CharacterSource);
        // Shows the tutorial on the first few resets, raising the shown count each time it does.
        CheckShowTutorial();
        SetScore(0);
        state = State.GAME_HOME;
        MainState.StateHome();
        coinText.gameObject.SetActive(false);
        scoreText.gameObject.SetActive(false);
        // BeginGame reparents and repositions the score label; this 0.6 scale is its size during
        // the run.
        scoreText.transform.localScale = Vector3.one * 0.6f;
        // Baseline for UpdateCoinText, so later count-ups start from the balance at reset.
        lastCoinValue = Settings.GetCoin();
        // not delay count because text parent not matter ths parent menu GameOver.
        SetCoinText(lastCoinValue);

        menuHome.Show();
        menuFade.Hide();
        SetActiveItem();
    }

    void CheckShowTutorial() 
    {
        if (Settings.ShouldShowTutorial())
        {
            ShowTutorial();
            Settings.IncreaseTutorialShownCount();
        }
    }

    void ShowTutorial() 
    {
        // Skips when the tutorial is already visible, so a second "how to play" tap doesn't
        // restart the fade.
        if (!tutorial.activeSelf) 
        {
            // create position for text follow language
            Vector2 top = new Vector2(-100, 22);
            Vector2 bot = new Vector2(60, 130);

            // For French, top becomes (-130, 42) and bottom (30, 150). Japanese shifts both up 10,
            // and Portuguese shifts both up 10 and left 30. Other languages keep the defaults.
            if (Localizer.Language == SystemLanguage.French) 
            {
                top.x -= 30;
                top.y += 20;
                bot.x -= 30;
                bot.y += 20;
            }
            else if (Localizer.Language == SystemLanguage.Japanese)
            {
                top.y += 10;
                bot.y += 10;
            }
            else if (Localizer.Language == SystemLanguage.Portuguese)
            {
                top.y += 10;
                bot.y += 10;
                top.x -= 30;
                bot.x -= 30;
            }
        
            // Child order matters: child 0 takes the top position and child 1 the bottom one.
            tutorial.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = top;
            tutorial.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = bot;

            tutorial.SetActive(true);
            StartCoroutine(Run.RunAction(new FadeUI(tutorial.transform, 0.1f, true, true)));
        }
    }

    void HideTutorial() 
    {
        tutorial.SetActive(false);
    }

    bool EndTouch
    {
        get
        {
            // Only the first touch is checked, and only on the frame it ends, so a held finger
            // does nothing until it lifts.
            if (Input.touchCount == 0 || Input.touches[0].phase != TouchPhase.Ended) 
            {
                return false;
            }
            return true;
        }
    }

    bool IsPointerOverGameObject
    {
        get
        {
            // Casts from the current mouse position against every raycaster; any hit counts as
            // over UI, not only hits on buttons.
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            return results.Count > 0;
        }
    }

    bool Shopping
    {
        get
        {
            // True while either the character shop or the buy-coin menu is open.
            return menuCharacter.gameObject.activeSelf || menuBuyCoin.gameObject.activeSelf;
        }
    }

    // press key back to go previous state of game.
    void Update() 
    {
        // Escape maps to the back action of each state: it leaves the shop on home, pauses in
        // play, resumes from pause, and closes the buy-coin menu on game over.
        switch (state)
        {
            case State.GAME_HOME:
                // A run starts only on a finished tap while the home menu is shown, with no shop
                // open and the tap not landing on UI, so pressing a button doesn't also start a
                // run.
                if (EndTouch && menuHome.gameObject.activeSelf && !(Shopping || IsPointerOverGameObject))
                {
                    BeginGame();
                }
                else if (Shopping && Input.GetKeyUp(KeyCode.Escape))
                {
                    OnTouch_ShopBackBtn();
                }
                break;
            case State.GAME_PLAYING:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    PauseGame();
                }
                break;
            case State.GAME_PAUSE:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    ResumeGame();
                }
                break;
            case State.GAME_OVER:
                // Waits for the results animation and the gift box to finish, so a tap during them
                // doesn't jump straight home.
                if (EndTouch && !menuGameOver.Animating && !(Shopping || IsPointerOverGameObject))
                {
                    OnTouch_HomeBtn();
                }
                else if (Shopping && Input.GetKeyUp(KeyCode.Escape)) 
                {
                    OnTouch_BackCoinChargeBtn();
                }
                break;
            default:
                break;
        }
    }

    void BeginGame() 
    {
        MainAudio.Main.PlaySound(TypeAudio.StartGame);
        state = State.GAME_PLAYING;
        MainState.StatePlay();
        PreloadScene.Instance.roadCtr.StartCallEnemy();
        scoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -115);
        scoreText.gameObject.SetActive(true);
        // worldPositionStays false keeps the anchored position just set, now relative to this
        // object.
        scoreText.transform.SetParent(transform, false);
        if (tutorial.activeSelf) 
        {
            HideTutorial();
        }
        menuHome.Hide();
        MainGameObject.Main.playerCtr.Jump();

        StartCoroutine(Run.RunAction(new FadeUI(scoreText.transform, 0.5f, true, true)));
    }

    

    void PauseGame() 
    {
        if (state == State.GAME_PLAYING) 
        {
            prePauseState = state;
            state = State.GAME_PAUSE;
            MainState.StatePause();
            // timeScale 0 freezes scaled time, but Update still runs, so the Escape check in
            // GAME_PAUSE can resume.
            Time.timeScale = 0;
            menuPause.Show();
        }
    }

    void ResumeGame() 
    {
        if (state == State.GAME_PAUSE) 
        {
            state = prePauseState;
            MainState.StatePlay();
            Time.timeScale = 1;
            menuPause.Hide();
        }
    }

    // animate game over.
    void GameOver() 
    {
        state = State.GAME_OVER;
        MainState.StateGameOver();

        menuFade.SetColor(ColorController.Instance.GetBgColor);
        coinText.gameObject.SetActive(true);
        coinText.transform.SetParent(menuGameOver.transform, false);
        // Coins earned this run are saved before the label update. count false then snaps the
        // label to the new total instead of counting up.
        Settings.AddCoin(MainGameObject.Main.playerCtr.CoinEarn);
        UpdateCoinText(false);
        SetCoinTextX(-140);
        // Shows the results with this run's score; the game-over menu works out the best score
        // itself.
        menuGameOver.StartShow(scoreValue);
    }

    void LoadNewGame() 
    {
        // Stops any counting sound still playing before the reload.
        MainAudio.Main.StopSound(TypeAudio.Counting);
        // Reloads the play scene. This object survives through DontDestroyOnLoad, so its own menus
        // are restored afterwards by Reset.
        SceneManager.LoadScene("PlayScenes");
    }

    void ShowMenuShop()
    {
        menuHome.gameObject.SetActive(false);
        menuCharacter.Show();
    }

    void HideMenuShop() 
    {
        // The shop's back action runs before the shop hides.
        menuCharacter.OnTouch_BackBtn();
        menuCharacter.Hide();
        menuHome.gameObject.SetActive(true);
    }

    void ShowMenuBuyCoin() 
    {
        menuBuyCoin.Show();
        // The label follows into the buy-coin menu at x -30; HideMenuBuyCoin moves it back to x
        // -140.
        coinText.transform.SetParent(menuBuyCoin.transform, false);
        SetCoinTextX(-30);
    }

    void HideMenuBuyCoin() 
    {
        menuBuyCoin.Hide();
        // Tells other listeners that the buy-coin menu closed.
        EventManager.TriggerEvent("EXIT_BUY_COIN", null);
        if (state == State.GAME_OVER) 
        {
            // Only on game over does the label return to the game-over menu; otherwise its parent
            // is left as it is.
            coinText.transform.SetParent(menuGameOver.transform, false);
        }
        SetCoinTextX(-140);
    }

    void SetActiveItem() 
    {
        // Refreshes the selection from the active character first, then passes that item's id and
        // texture to ColorController.
        menuCharacter.UpdateSelectedItem();
        ItemCtrl selectedItem = menuCharacter.SelectedItem;

        ColorController.Instance.SetPlayerTexture(selectedItem.id, selectedItem.GetTexture);
    }


    #region Menu Event

    // Invoke when touch sound icons
    public void OnTouch_SoundBtn()
    {
        // Toggles mute globally and refreshes the home menu's on/off icons.
        MainAudio.Main.isMute = !MainAudio.Main.isMute;
        menuHome.UpdateSoundBtn();
    }

    // Invoke when touch like icons
    public void OnTouch_LikeBtn()
    {
        Utils.OpenFacebook(GameConfig.FACEBOOK_PAGE_ID, "telbetorgames");
    }

    public void OnTouch_HowPlay() 
    {
        ShowTutorial();
    }

    public void OnTouch_ShopBtn() 
    {
        ShowMenuShop();
    }

    public void OnTouch_ShopPlayAgainBtn() 
    {
        menuCharacter.OnTouch_PlayBtn();
        SetActiveItem();
        HideMenuShop();
    }

    public void OnTouch_ShopBackBtn() 
    {
        SetActiveItem();
        HideMenuShop();
    }

    public void OnTouch_CoinChargeBtn() 
    {
        ShowMenuBuyCoin();
    }

    public void OnTouch_BackCoinChargeBtn() 
    {
        HideMenuBuyCoin();
    }

    // Invoke when touch HomeBtn
    public void OnTouch_HomeBtn()
    {
        // GAME_NEW stops Update from reacting during the delay. The 0.3 s wait equals the
        // overlay's 0.3 s fade-in, so the reload and Reset happen behind an opaque screen.
        state = State.GAME_NEW;
        MainAudio.Main.PlaySound(TypeAudio.Click);
        menuFade.Show();
        StartCoroutine(Run.Sequence(new DelayTime(0.3f), new Function(LoadNewGame), new Function(Reset)));
    }

    public void OnTouch_ResumePauseBtn() 
    {
        MainAudio.Main.PlaySound(TypeAudio.Click);
        ResumeGame();
    }

    public void OnTouch_RankBtn() 
    {
        GameCenter.ShowLeaderBoard();
    }
    public void OnTouch_RateBtn()
    {
        StoreUtils.OpenStore(GameConfig.APP_ID);
    }

        
    // Invoke when touch share twitter icons
    public void OnTouch_TwiterBtn()
    {
        // Filled by the screenshot save, then passed to the share call along with a message built
        // from scoreValue.
        string imagePath;
        // take screen shot
        ScreenCapture.Save("screenshot.png", out imagePath);

        // invoke share dialog to share the score and the screenshot
        Twitter.Tweet(Twitter.ServiceType.Twitter, ShareMessage.Instance.GetShareMessage(scoreValue), imagePath, 0.5f, 0);
    }
    #endregion
}
