using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Round events that reach the scene and the menus: the play scene is opened again for a new
/// round, and the end of a round is told to whichever menu is up.
/// </summary>
public class EvenManager : MonoBehaviour
{
    public void OpenPlayScene()
    {
        SceneManager.LoadScene("PlayScenes");
    }

    /// <summary>
    /// The main menu listens for ON_GAME_OVER; the classic menu is told directly when it is the one
    /// up.
    /// </summary>
    public void GameOver()
    {
        EventManager.TriggerEvent(EventManager.ON_GAME_OVER, null);
        if (MenuScript.Menu != null)
        {
            MenuScript.Menu.GameOver();
        }
    }
}
