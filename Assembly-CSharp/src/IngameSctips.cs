/*
 * Holds the running score for a round and its label. SetScore counts up, ScaleScore plays the
 * enlarge-and-move animation the game-over screen uses, and CheckBestScore stores a new record in
 * Settings. ResetScore returns the count, text, position and scale to the starting layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class IngameSctips : MonoBehaviour
{
    public Text scoreText;
    public RectTransform scoreRect;
    public float duration;
    public Vector3 normalSize;
    public Vector3 bigSize;
    private int scoreInt;
    void Awake() 
    {
        ResetScore();
        // Seeds a best score of 0 when Settings has no "best" entry yet.
        if (!Settings.HasKey("best"))
        {
            Settings.UpdateBestScore(0);
        }
    }
	public int ScoreInt
    {
        get { return scoreInt; }
    }
    public void ResetScore()
    {
        scoreInt = 0;
        scoreText.text = scoreInt.ToString();
        EffectControl.MoveAnchorNow(scoreText.gameObject, new Vector2(0, -170));
        scoreRect.localScale = normalSize;
    }
    public void SetScore()
    {
        scoreInt++;
        scoreText.text = scoreInt.ToString();
    }
    public void ScaleScore()
    {
        StartCoroutine(Scale());
	}
	IEnumerator Scale()
    {
        StartCoroutine(EffectControl.MoveAnchor(scoreText.gameObject, new Vector2(0, -350), duration));
        float elapsed = 0;
        while (elapsed <= duration)
        {
            // The scale is set before elapsed advances, so the first frame is normalSize; the line
            // after the loop snaps to bigSize.
            scoreRect.localScale = Vector3.Lerp(normalSize, bigSize, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }
        scoreRect.localScale = bigSize;
	}
    public void CheckBestScore()
    {
        // Only a strictly higher score is saved; a tie leaves the stored best alone.
        if (Settings.GetBestScore() < scoreInt)
		{
            Settings.UpdateBestScore(scoreInt);
		}
	}
}
