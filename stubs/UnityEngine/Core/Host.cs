// Stand-in for the Unity engine: the host's part (frame step, input feed, scenes, prefabs, reset), Time, Input, Screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Plays the engine's part for the start and the tests. A frame: input -> scene load -> Start -> Update -> coroutines ->
    /// physics -> LateUpdate -> WaitForEndOfFrame coroutines -> end-of-frame destroys -> input cleared.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        internal static int frame;
        internal static double time, realtime;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;

        /// <summary>Set by Application.Quit: the host's loop ends.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Every line the engine printed (Debug.Log and the rest), and the exceptions scripts threw.</summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void Print(string line) { Log.Add(line); Console.WriteLine(line); }
        internal static void Report(Exception e) { Errors.Add(e); Print("Exception: " + e); }

        /// <summary>Clears every object, prefab, scene, coroutine, time, input, Screen, quality setting, PlayerPrefs and recorded Java call held in memory.</summary>
        public static void Reset(string dataPath, string persistentDataPath)
        {
            foreach (var g in GameObject.scene.Concat(GameObject.prefabs).ToArray()) g.Bury();
            GameObject.scene.Clear(); GameObject.prefabs.Clear();
            MonoBehaviour.live.Clear(); MonoBehaviour.waiting.Clear(); Coroutine.running.Clear();
            Object.RunDestroys(true);
            scenes.Clear(); pendingScene = null; Resources.cache.Clear(); PlayerPrefs.prefs = null;
            frame = 0; time = realtime = 0;
            Time.timeScale = 1; Time.deltaTime = FrameTime; Time.unscaledDeltaTime = FrameTime;
            Input.Clear(); Input.held = false; Input.position = Vector3.zero;
            SetScreen(1080, 1920);
            Application.dataPath = dataPath; Application.persistentDataPath = persistentDataPath; Application.targetFrameRate = -1; QualitySettings.vSyncCount = 1;
            QuitRequested = false; Log.Clear(); Errors.Clear(); AndroidJavaObject.Calls.Clear();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>A prefab root: outside the scene (no messages, no physics, not found, kept by scene loads). Objects parented under it become prefab objects.</summary>
        public static GameObject MakePrefab(string name, params Type[] components)
        {
            var g = new GameObject(name, true, components);
            GameObject.prefabs.Add(g);
            return g;
        }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void Step()
        {
            frame++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            realtime += FrameTime;
            if (pendingScene != null) SceneManager.Load();
            MonoBehaviour.RunStarts();
            MonoBehaviour.Each("Update");
            Coroutine.Run(false);
            Physics.Simulate(Time.deltaTime);
            MonoBehaviour.Each("LateUpdate");
            Coroutine.Run(true);
            Object.RunDestroys();
            Input.Clear();
        }

        /// <summary>Steps frames of 1/60 s for that long, or until Application.Quit.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n && !QuitRequested; i++) Step();
        }

        /// <summary>Input for the next frame: the mouse (and the touch that follows it) goes down, moves, goes up.</summary>
        public static void Press(float x, float y) { Input.position = new Vector3(x, y); Input.down = Input.held = true; }
        public static void Move(float x, float y) { Input.position = new Vector3(x, y); Input.moved = true; }
        public static void Release() { Input.up = true; Input.held = false; }
        /// <summary>A Began frame, then an Ended frame.</summary>
        public static void Tap(float x, float y) { Press(x, y); Step(); Release(); Step(); }
        /// <summary>The key goes down and up in the next frame.</summary>
        public static void Key(KeyCode key) => Input.keys.Add(key);

        public static void SendApplicationPause(bool paused)
        {
            foreach (var m in MonoBehaviour.live.ToArray())
                if (!m.destroyed && m.go.on) m.Call("OnApplicationPause", paused);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = Host.FrameTime;
        public static float unscaledDeltaTime { get; internal set; } = Host.FrameTime;
        /// <summary>The step is fixed, so the smoothed frame time is the frame time.</summary>
        public static float smoothDeltaTime => deltaTime;
        public static float timeScale { get; set; } = 1f;
        public static float time => (float)Host.time;
        public static float realtimeSinceStartup => (float)Host.realtime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }
    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static bool held, down, up, moved;
        internal static Vector3 position;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static void Clear() { down = up = moved = false; keys.Clear(); }

        public static Vector3 mousePosition => position;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
        public static int touchCount => held || up ? 1 : 0;
        public static Touch[] touches => touchCount == 0 ? new Touch[0]
            : new[] { new Touch { phase = up ? TouchPhase.Ended : down ? TouchPhase.Began : moved ? TouchPhase.Moved : TouchPhase.Stationary } };
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }
}
