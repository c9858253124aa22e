/*
 * Plays the classic mode through the game host and checks the main state, which panels are active,
 * the score texts and the saved settings. Each step is a UI method called through a "click"
 * command, a key press, or time run on the host. Over waits up to 30 seconds for GameOver and then
 * runs 1.5 seconds more. AutoPlay plays until a condition holds and fails the test if it does not.
 */
using UnityEngine;
using Xunit;

public class ClassicTests
{
    static MenuScript Menu => MenuScript.Menu;
    static bool Shown(string name) => Scenes.Named[name].activeSelf;
    static void Click(string obj, string method) => Program.Command("click " + obj + " " + method);
    /// <summary>
    /// The checks that follow, such as the game-over panel and the best score text, are made only
    /// after this extra 1.5 seconds. A round still running after 30 seconds fails the assert.
    /// </summary>
    static void Over() { Assert.True(GameHost.RunUntil(() => MainState.state == MainState.State.GameOver, 30)); Host.Run(1.5f); }
    static void AutoPlay(System.Func<bool> until)
    {
        RoundTests.AutoPlay(40, until);
        // RoundTests.AutoPlay may return without the condition holding, so this assert is what
        // fails the test in that case.
        Assert.True(until());
    }
    // Runs until the play scene was built again and the fader has uncovered the screen.
    static void Reopened(MainGameObject before) =>
        Assert.True(GameHost.RunUntil(() => MainGameObject.Main != before && !Menu.faderControl.fadeImage.enabled, 3));

    [Fact]
    public void PlayStartsARoundWhosePointsScoreAndTheGameOverSavesTheBest()
    {
        GameHost.Start(true);
        Assert.Equal(MainState.State.Home, MainState.state);
        Assert.True(Shown("StartGame"));
        Assert.False(Shown("InGame") || Shown("ClassicGameOver") || Shown("PauseGame"));
        int earned = 0;
        // Counts the ON_EARN_SCORE events so that the final score can be checked against them. The
        // assert below expects exactly one point per event, for example 3 events give ScoreInt 3
        // and score text "3".
        EventManager.StartListening(EventManager.ON_EARN_SCORE, p => earned++);
        Click("StartGame", "ButtonPlayClicked");
        Assert.Equal(MainState.State.Play, MainState.state);
        Assert.True(Shown("InGame"));
        Assert.False(Shown("StartGame"));
        AutoPlay(() => earned >= 1);
        Over();
        int score = Menu.inGameScript.ScoreInt;
        Assert.True(score >= 1);
        Assert.Equal(earned, score);
        Assert.Equal(score.ToString(), Menu.inGameScript.scoreText.text);
        Assert.True(Shown("ClassicGameOver"));
        Assert.Equal("BEST " + score, Menu.gameOverScript.bestScoreText.text);
        Assert.Equal(score, Settings.GetBestScore());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RestartStartsANewRoundAndHomeShowsTheStartScreen()
    {
        GameHost.Start(true);
        // The best score is seeded at 5 before a round played with no taps. The game-over text and
        // the saved best must still read 5 afterwards, so that round must not raise it.
        Settings.UpdateBestScore(5);
        Click("StartGame", "ButtonPlayClicked");
        Over();
        Assert.Equal("BEST 5", Menu.gameOverScript.bestScoreText.text);
        Assert.Equal(5, Settings.GetBestScore());

        Click("ClassicGameOver", "ButtonRestartClicked");
        // The current MainGameObject is passed so that the wait ends only when a new one has
        // replaced it.
        Reopened(MainGameObject.Main);
        Assert.Equal(MainState.State.Play, MainState.state);
        Assert.False(Shown("ClassicGameOver"));
        Assert.Equal("0", Menu.inGameScript.scoreText.text);
        // With no taps only a pattern ends the round, so this also shows pattern calls are on.
        Over();

        Click("ClassicGameOver", "ButtonHomeClicked");
        Reopened(MainGameObject.Main);
        Assert.Equal(MainState.State.Home, MainState.state);
        Assert.True(Shown("StartGame"));
        Assert.False(Shown("InGame") || Shown("ClassicGameOver"));
        Assert.Equal(0, Menu.inGameScript.ScoreInt);
        Assert.Equal("0", Menu.inGameScript.scoreText.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BackPausesThePanelResumesAndItsHomeFadesWhilePaused()
    {
        GameHost.Start(true);
        Click("StartGame", "ButtonPlayClicked");
        Host.Run(0.5f);
        // The runner's position is read after the pause has been taken. The next second of run
        // time must leave it unchanged while timeScale is 0.
        Host.Key(KeyCode.Escape); Host.Run(0.05f);
        Transform runner = MainGameObject.Main.playerCtr.transform;
        Vector3 at = runner.position;
        Host.Run(1);
        Assert.Equal(MainState.State.Pause, MainState.state);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseGame"));
        Assert.True(at == runner.position);

        Click("PauseGame", "ButtonPlayClicked");
        Host.Run(0.2f);
        Assert.Equal(MainState.State.Play, MainState.state);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseGame"));
        // After resuming, 0.2 seconds of play must move the runner away from where it stood during
        // the pause.
        Assert.False(at == runner.position);

        Host.Key(KeyCode.Escape); Host.Step();
        Click("PauseGame", "ButtonHomeClicked");
        Reopened(MainGameObject.Main);
        // Reopened needs the fade image to turn off within 3 seconds, and timeScale is still 0
        // afterwards. This means the whole fade out of the pause panel ran while scaled time stood
        // still.
        Assert.Equal(0, Time.timeScale);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SoundTogglesTheSettingAndTheMuteAndLikeOpensThePage()
    {
        GameHost.Start(true);
        Assert.Equal(1, Settings.GetSound());
        Assert.False(MainAudio.Main.isMute);
        Click("StartGame", "ButtonSoundClicked");
        Assert.Equal(0, Settings.GetSound());
        Assert.True(MainAudio.Main.isMute);
        Click("StartGame", "ButtonSoundClicked");
        Assert.Equal(1, Settings.GetSound());
        Assert.False(MainAudio.Main.isMute);
        // The Like click is checked through the recorded AndroidJavaObject calls. One of them must
        // be openFacebook with the page id and page name from GameConfig.
        Click("StartGame", "ButtonLikeClicked");
        Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("openFacebook(" + GameConfig.FACEBOOK_PAGE_ID + ", " + GameConfig.FACEBOOK_PAGE_NAME + ")"));
        Assert.Empty(Host.Errors);
    }
}
