/*
 * Persistent menu root that exposes itself through the static Menu property and owns the four UI
 * panels and their scripts. Awake keeps the object across scene loads, sets the home state,
 * registers the instance, shows only the start panel and loads "PlayScenes". Update maps the
 * Escape key onto pause, home or quit, depending on MainState.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour
{
	public GameObject inGame;
	public GameObject gameOver;
	public GameObject startGame;
	public GameObject pauseGame;
	
	public IngameSctips inGameScript;
	public GameOverScript gameOverScript;
	public StartGameScript startGameScript;
    public PauseGame pauseGameScript;
    public FaderControl faderControl;

	public float timeAnimation;
    private static MenuScript menu;

	private void Awake()
	{
		DontDestroyOnLoad(this);
		MainState.StateHome();
		// Menu returns null until this Awake has run, so other scripts must not read it earlier.
		menu = this;
		ResetPanel();
		StartOpen();
	}
    void StartOpen()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("PlayScenes");
    }
    public void ResetPanel()
    {      
        inGame.SetActive(false);
        gameOver.SetActive(false);
        pauseGame.SetActive(false);
        startGame.SetActive(true);
	}
	public static MenuScript Menu
	{
		get { return menu; }
	}
	public void DisPlayIngame(bool active)
	{
		inGame.SetActive(active);
	}
	public void DisPlayGameOver(bool active)
	{
		gameOver.SetActive(active);
	}
	public void DisPlayStartGame(bool active)
	{
		startGame.SetActive(active);
	}
    public void DisPlayPauseGame(bool active)
    {
        pauseGame.SetActive(active);
    }
    public void GameOver()
	{
		MainState.StateGameOver();
		gameOverScript.FadeInGameOver();
	}
    private void Update()
    {
        // In any state other than Play or GameOver, including Pause and Home, Escape quits the
        // application.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MainState.state == MainState.State.Play)
            {
                MainState.StatePause();
                DisPlayPauseGame(true);
                // Stopping time freezes the scaled tweens; PauseGame.ButtonPlayClicked sets
                // timeScale back to 1.
                Time.timeScale = 0;
            }
            else if (MainState.state == MainState.State.GameOver)
            {
                pauseGameScript.ButtonHomeClicked();
            }
            else
            Application.Quit();
        }
    }
}
