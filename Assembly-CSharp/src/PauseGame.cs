/*
 * Pause panel buttons: resume restores time and the play state, and home gives the shared fader a
 * callback that reopens the play scene.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour {

	public void ButtonPlayClicked()
    {
        Time.timeScale = 1;
        MainState.StatePlay();
        MenuScript.Menu.DisPlayPauseGame(false);
	}
    public void ButtonHomeClicked()
    {
        MenuScript.Menu.faderControl.Fade(MainGameObject.Main.colorCtr.GetBgColor, EvenMid);

    }
    void EvenMid()
    {
        PreloadScene.Instance.evenCtr.OpenPlayScene();
    }
}
