// The start: plays the engine's part. It builds the game's scenes (Scenes.cs), then reads commands,
// one a line, from standard input and prints one status line after each.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // The save folder is a "ring-runner" folder under the local application data folder, which
        // the Create option makes if needed; the data path is its "Assets" subfolder.
        string save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ring-runner");
        // An argument "--classic" anywhere on the command line builds the classic menu instead of
        // the main one.
        Scenes.Start(args.Contains("--classic"), Path.Combine(save, "Assets"), save);
        // One status line is printed before any command, so the state after the first frame shows.
        Console.WriteLine(Status());
        string line;
        // The loop ends at the end of input, on "quit", or once Host reports a quit request, which
        // is checked before each read.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            if (line.Trim().Length == 0) continue;
            // A command that throws, such as an unknown name or a missing argument, prints its
            // message; the loop goes on and still prints the status.
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            Console.WriteLine(Status());
        }
        return 0;
    }

    /// <summary>One command of the start: wait, tap, drag, key, click, pause, resume, native.</summary>
    public static void Command(string line)
    {
        // There are at most three parts: the command, its first argument, and the rest of the
        // line. For example, "click Home Play" gives ["click", "Home", "Play"].
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // Tap and drag both start at the centre of the screen.
        float x = Screen.width / 2f, y = Screen.height / 2f;
        switch (words[0])
        {
            // The invariant culture makes "0.5" parse the same whatever the machine's locale.
            case "wait": Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "tap": Host.Tap(x, y); break;
            case "drag":
                float dx = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
                Host.Press(x, y); Host.Step();
                // The move runs in five equal steps with one frame each. For example, dx = 100
                // moves to x+20, x+40 and so on up to x+100.
                for (int i = 1; i <= 5; i++) { Host.Move(x + dx * i / 5, y); Host.Step(); }
                Host.Release(); Host.Step();
                break;
            // The name must match a KeyCode member exactly, because Enum.Parse is case-sensitive
            // here and throws otherwise.
            case "key": Host.Key(Enum.Parse<KeyCode>(words[1])); Host.Step(); break;
            case "click": Click(words[1], words[2]); Host.Step(); break;
            case "pause": Host.SendApplicationPause(true); break;
            case "resume": Host.SendApplicationPause(false); break;
            // Only the first word after "native" is passed on; any third part is ignored.
            case "native": Scenes.Named["Bootstrap"].GetComponent<Bootstrap>().OnNativeMessage(words[1]); break;
            default: throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>What a button in the scene calls: that public method, without arguments, on the named object.</summary>
    public static void Click(string obj, string method)
    {
        GameObject g;
        if (!Scenes.Named.TryGetValue(obj, out g) || g == null) throw new ArgumentException("no object " + obj);
        foreach (var c in g.GetComponents<MonoBehaviour>())
        {
            // Only a public instance method without parameters matches. The first component, in
            // GetComponents order, that has one gets the call.
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (m != null) { m.Invoke(c, null); return; }
        }
        throw new ArgumentException(obj + " has no " + method);
    }

    public static string Status()
    {
        GameObject menu = Scenes.Named[Scenes.Classic ? "ClassicMenu" : "MainMenu"];
        // The menu entry lists the canvas's active direct children by name, leaving out
        // ShopCamera.
        var open = Enumerable.Range(0, menu.transform.childCount).Select(i => menu.transform.GetChild(i).gameObject)
            .Where(g => g.activeSelf && g.name != "ShopCamera").Select(g => g.name).ToList();
        // In the main menu, while Scroll is active, a shop entry adds the shown character name,
        // plus "+play" and "+like" when those buttons are active.
        if (!Scenes.Classic && Scenes.Named["Scroll"].activeSelf)
            open.Add("shop:" + Scenes.Named["CharacterName"].GetComponent<UnityEngine.UI.Text>().text + (Scenes.Named["CharacterPlayBtn"].activeSelf ? "+play" : "") + (Scenes.Named["CharacterLikeBtn"].activeSelf ? "+like" : ""));
        // The classic menu takes the score from its in-game script; the main menu takes it from
        // the static MainMenuCtrl value.
        int score = Scenes.Classic ? MenuScript.Menu.inGameScript.ScoreInt : MainMenuCtrl.scoreValue;
        // Without a MainGameObject.Main, as before the play scene is loaded, the runner shows as
        // (0, 0, 0).
        Vector3 p = MainGameObject.Main != null ? MainGameObject.Main.playerCtr.transform.position : Vector3.zero;
        return string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "[{0}] menu={1} score={2} best={3} coins={4} char={5} mute={6} time={7:0.00} runner=({8:0.0}, {9:0.0}, {10:0.0})",
            MainState.state, string.Join(",", open), score, Settings.GetBestScore(), Settings.GetCoin(), Settings.GetActiveCharacter(),
            MainAudio.Main.isMute, Time.time, p.x, p.y, p.z);
    }
}
