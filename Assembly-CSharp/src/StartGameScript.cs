/*
 * Start-screen controller. The play button sets MainState to play, swaps the start panel for the
 * in-game panel and starts enemy spawning, while the sound button toggles a stored setting. In
 * Settings a sound value of 0 means muted. The icon shows soundOn while muted and soundOff while
 * audible.
 */
using UnityEngine;
using UnityEngine.UI;


public class StartGameScript : MonoBehaviour
{
    public GameObject nameImage;
    public GameObject playImage;
    public GameObject tapToStartText;
    public GameObject rate;
    public GameObject sound;
	public GameObject share;
    public Sprite soundOn;
    public Sprite soundOff;
    public Image soundImage;
	public float timeAnimation;
	public enum StateStartGame
	{
		inState,
		outState
	}
	public StateStartGame state;
	void Start()
    {
        StartCheckSound();
    }

	public void ButtonPlayClicked()
    {
		if (state == StateStartGame.inState)
		{
			state = StateStartGame.outState;
			EvenMid();
		}
	}
    void EvenMid()
    {
        MainState.StatePlay();
        // State returns to inState at once, so the screen accepts a press the next time it is
        // shown.
        state = StateStartGame.inState;
        MenuScript.Menu.DisPlayStartGame(false);
        MenuScript.Menu.DisPlayIngame(true);
        PreloadScene.Instance.roadCtr.StartCallEnemy();
    }
    public void ButtonSoundClicked()
    {
        SoundClick();
    }
    void SoundClick()
    {
        // Toggles the setting: a stored 0 becomes 1 with audio unmuted, any other value becomes 0
        // with audio muted, and the icon flips to match.
        int sound = Settings.GetSound();
        if (sound == 0)
        {
            soundImage.sprite = soundOff;
            Settings.SetSound(1);
            MainAudio.Main.MuteSound(false);
        }
        else
        {
            soundImage.sprite = soundOn;
            Settings.SetSound(0);
            MainAudio.Main.MuteSound(true);
        }
    }
    void StartCheckSound()
    {
        // Applies the stored setting at Start, so the icon and the mute state agree with it.
        int sound = Settings.GetSound();
        if (sound == 0)
        {
            soundImage.sprite = soundOn;
            MainAudio.Main.MuteSound(true);
        }
        else
        {           
            soundImage.sprite = soundOff;
            MainAudio.Main.MuteSound(false);
        }
    }
    public void ButtonLikeClicked()
    {
        Utils.OpenFacebook(GameConfig.FACEBOOK_PAGE_ID, GameConfig.FACEBOOK_PAGE_NAME);
	}
}
