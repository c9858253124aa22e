/*
 * Wraps the character-selection scroll control so the main menu can show, hide and query it. The
 * scroll object is switched on and off together with this menu. Each time the menu is enabled, the
 * coin label shows coins out of the unlock cost and moves right as the number gains digits.
 * Selection, play, like and back actions are passed straight to the scroll control.
 */
using UnityEngine;
using BaseFunc;
using Actions;
using UnityEngine.UI;

public class MenuCharacterCtrl : MonoBehaviour {
    public CharacterSource CharacterSource
    {
        get
        {
            return characterScrollCtrl.hippoSource;
        }
    }
    public HeroScrollCtrl characterScrollCtrl;
    public Text coinText;

    public void PrepareActiveItem() 
    {
        // Prepares the scroll control once at startup and keeps it hidden until the menu opens.
        characterScrollCtrl.Prepare();
        characterScrollCtrl.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        int coin = Settings.GetCoin();
        // Shows the coin count out of the unlock cost.
        coinText.text = coin.ToString() + "/" + Settings.CharacterUnlockCost.ToString();

        // move text when coin has more digits
        if (coin > 999) 
        {
            // Examples: 5 coins put the label at x 90, 42 at 110, 500 at 130 and 1500 at 160;
            // negative values fall through to 90.
            coinText.GetComponent<RectTransform>().anchoredPosition = new Vector2(160, -145);
        }
        else if (coin > 99) 
        {
            coinText.GetComponent<RectTransform>().anchoredPosition = new Vector2(130, -145);
        }
        else if (coin > 9) 
        {
            coinText.GetComponent<RectTransform>().anchoredPosition = new Vector2(110, -145);
        }
        else 
        {
            coinText.GetComponent<RectTransform>().anchoredPosition = new Vector2(90, -145);
        }

        characterScrollCtrl.gameObject.SetActive(true);
    }

    void OnDisable() 
    {
        // Unity's null check also skips a scroll control that has already been destroyed.
        if (characterScrollCtrl != null)
        {
            characterScrollCtrl.gameObject.SetActive(false);
        }
    }

    public void UpdateSelectedItem() 
    {
        characterScrollCtrl.SetSelectedItemWithActiveCharacter(false);
    }

    public ItemCtrl SelectedItem
    {
        get
        {
            return characterScrollCtrl.SelectedItem;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Alpha is set to 0 so the 0.3 s fade-in starts from transparent.
        GetComponent<CanvasRenderer>().SetAlpha(0);
        StartCoroutine(Run.RunAction(new FadeUI(transform, 0.3f)));
        characterScrollCtrl.gameObject.SetActive(true);
        characterScrollCtrl.Idle();
    }

    public void Hide() 
    {
        StartCoroutine(Run.Sequence(new FadeUI(transform, 0.2f, false), new Function(DeActive)));
        characterScrollCtrl.gameObject.SetActive(false);
    }

    void DeActive() 
    {
        gameObject.SetActive(false);
    }

    public void OnTouch_PlayBtn() 
    {
        // The play action goes to the scroll control before the menu fades out.
        characterScrollCtrl.OnTouchPlayBtn();
        Hide();
    }

    public void OnTouch_LikeBtn() 
    {
        characterScrollCtrl.OnTouchLikeBtn();
    }

    public void OnTouch_BackBtn() 
    {
        characterScrollCtrl.OnTouchBackBtn();
    }
}
