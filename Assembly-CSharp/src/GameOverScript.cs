/*
 * Drives the game-over panel. Awake hides it, and FadeInGameOver records the best score and plays
 * a staged entry animation. The restart and home buttons each play an exit animation, then hand a
 * callback to the shared fader. The state field lets only the first button press per showing start
 * an exit. The fader callbacks reset the round through MenuScript and PreloadScene, then either
 * resume play or return to the start screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameOverScript : MonoBehaviour {

    public GameObject playImage;
	public Text bestScoreText;

	public GameObject home;
    public GameObject rate;
	public GameObject share;
	public GameObject panel;
	public float timeAnimation;
	public enum StateGameOver
	{
		inState,
		outState
	}
	public StateGameOver state;
	private void Awake()
	{
        ReSet();
	}
    /// <summary>
    /// Puts the panel into its hidden pose with no animation, so the next FadeInGameOver animates
    /// from invisible and zero scale.
    /// </summary>
    private void ReSet()
    {
        EffectControl.FadeOutCanvasNow(playImage);
        EffectControl.FadeOutCanvasNow(bestScoreText.gameObject);
        EffectControl.ScaleCanvasNow(panel, 0);
    }
    public void FadeInGameOver()
	{
		state = StateGameOver.inState;
		gameObject.SetActive(true);
		// The best score is checked before the label is built, so a new record shows as the best
		// straight away.
		MenuScript.Menu.inGameScript.CheckBestScore();
		bestScoreText.text = "BEST " + Settings.GetBestScore(); 
        StartCoroutine(AnimationFadeIn());
	}

    IEnumerator AnimationFadeIn()
    {
        MenuScript.Menu.inGameScript.ScaleScore();
        // Timing: the score grows at once, the panel scales in from 0.3 s over 0.35 s, and the
        // play image and best label fade in from 0.8 s.
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(EffectControl.ScaleInCanvas(panel, 0.35f));
        yield return new WaitForSeconds(0.5f);
		StartCoroutine(EffectControl.FadeInCanvas(playImage, timeAnimation));
		StartCoroutine(EffectControl.FadeInCanvas(bestScoreText.gameObject, timeAnimation));
    }
    public void ButtonRestartClicked()
	{
		// Setting outState blocks a second press on either button until FadeInGameOver runs again.
		if (state == StateGameOver.inState)
		{
			state = StateGameOver.outState;
			StartCoroutine(RestartAnim());
		}
	}
    public void ButtonLikeClicked()
    {
        Utils.OpenFacebook(GameConfig.FACEBOOK_PAGE_ID, GameConfig.FACEBOOK_PAGE_NAME);
	}
    IEnumerator RestartAnim()
    {
        StartCoroutine(EffectControl.ScaleOutCanvas(panel, 0.35f));
        // The 0.5 s wait outlasts the 0.35 s scale-out, so the panel is gone before the fader
        // starts.
        yield return new WaitForSeconds(0.5f);
        MenuScript.Menu.faderControl.Fade(MainGameObject.Main.colorCtr.GetBgColor, EvenMidRestart);
    }
	public void ButtonHomeClicked()
	{
		if (state == StateGameOver.inState)
		{
			state = StateGameOver.outState;
			StartCoroutine(HomeAnim());
		}
	}
    IEnumerator HomeAnim()
    {
        StartCoroutine(EffectControl.ScaleOutCanvas(panel, 0.35f));
        yield return new WaitForSeconds(0.5f);
        MenuScript.Menu.faderControl.Fade(MainGameObject.Main.colorCtr.GetBgColor, EvenMidHome);
    }
    void EvenMidRestart()
    {
        MainState.StatePlay();
        ResetForNewRound();
        PreloadScene.Instance.roadCtr.StartCallEnemy();

        // Only the restart path deactivates this object here; the home path calls ResetPanel
        // instead.
        gameObject.SetActive(false);
    }

    void EvenMidHome()
    {
        MainState.StateHome();
        ResetForNewRound();
        MenuScript.Menu.ResetPanel();
        MenuScript.Menu.inGameScript.ResetScore();
    }

    void ResetForNewRound()
    {
        PreloadScene.Instance.evenCtr.OpenPlayScene();
        PreloadScene.Instance.boxSG.ResetListBox();
        MenuScript.Menu.inGameScript.ResetScore();
        ReSet();
    }
}
