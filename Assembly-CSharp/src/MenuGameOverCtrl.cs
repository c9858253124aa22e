/*
 * Plays the results screen after a run and reports through Animating whether it is still busy; the
 * main menu checks this before accepting a tap. StartShow activates the panel and runs
 * StartAnimateShow, which records the best score, waits, and moves the score down. It then scales
 * and fades in the best score, coin label, bottom panel and restart hint. Prepare and StartShow
 * set the animating flag, and it is cleared one frame after the last animations start.
 */
using UnityEngine;
using System.Collections;
using BaseFunc;
using Actions;
using UnityEngine.UI;

public class MenuGameOverCtrl : MonoBehaviour {
    public GameObject bottomPanel;
    public GameObject scoreObj;
    public GameObject bestScoreObj;
    public GameObject coinText;
    public GameObject coinCharge;
    public GameObject tapToRestart;
    public GiftBoxCtrl giftBox;

    private bool animating;

    public bool Animating
    {
        get
        {
            // Busy while either this menu's own animation or the gift box is running.
            return this.animating || giftBox.animating;
        }
    }

    public void Prepare(CharacterSource data)
    {
        animating = true;
        giftBox.Prepare(data);
    }

    public void StartShow(int scoreValue)
    {
        animating = true;

        gameObject.SetActive(true);
        scoreObj.transform.SetParent(transform, false);
        StartCoroutine(StartAnimateShow(scoreValue));
    }

    private void OnDisable() 
    {
        giftBox.StopListenEvent();
    }

    void DoneAnimate() 
    {
        animating = false;
    }

    void DeActive()
    {
        animating = false;
        gameObject.SetActive(false);
    }

    IEnumerator StartAnimateShow(int scoreValue)
    {
        // Compared before UpdateBestScore, because afterwards the stored best would never be below
        // this score.
        bool newBest = scoreValue > Settings.GetBestScore();
        Settings.UpdateBestScore(scoreValue);
        int bestScore = Settings.GetBestScore();

        bestScoreObj.SetActive(false);
        coinText.SetActive(false);
        coinCharge.SetActive(false);
        tapToRestart.SetActive(false);
        bottomPanel.SetActive(false);
        // The wait is 0.3 s, or 1.2 s when the gift box is enabled.
        yield return new WaitForSeconds(0.3f + (giftBox.IsDisable ? 0 : 0.900f));

        float time = 0.3f;
        // old position - bot
        GameUtil.MoveUI(this, scoreObj, scoreObj.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, -200f), time);
        GameUtil.ScaleUI(this, scoreObj, Vector3.one * 1.1f, time);
        yield return new WaitForSeconds(time * 0.5f);
        bestScoreObj.SetActive(true);
        bestScoreObj.GetComponentInChildren<Text>().text = bestScore.ToString();
        bestScoreObj.transform.localScale = Vector3.zero;
        bottomPanel.SetActive(true);
        // The bottom panel grows only horizontally, from zero width to full.
        bottomPanel.transform.localScale = new Vector3(0, 1, 1);
        tapToRestart.SetActive(true);
        tapToRestart.transform.localScale = Vector3.zero;
        coinText.SetActive(true);
        coinCharge.SetActive(true);
        GameUtil.ScaleUI(this, bestScoreObj, Vector3.one, time);

        if (newBest) 
        {
            // The new-best icon appears 0.4 s later, after the 0.3 s scale-in.
            StartCoroutine(Run.Sequence(new DelayTime(time + 0.1f), new Function(bestScoreObj.GetComponentInChildren<BestScoreCtrl>().ShowIconNewBest)));
        }

        StartCoroutine(Run.RunAction(new FadeUI(coinText.transform, time)));
        StartCoroutine(Run.RunAction(new FadeUI(coinCharge.transform, time)));
        

        GameUtil.ScaleUI(this, bottomPanel, Vector3.one, time);
        GameUtil.ScaleUI(this, tapToRestart, Vector3.one, time);
        yield return null;
        // Cleared after one frame, while the 0.3 s scale and fade animations are still running.
        DoneAnimate();
    }

    public void ShowGiftRewarded(int coin) 
    {
        giftBox.ShowReward(coin);
    }
}
