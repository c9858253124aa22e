using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts the game as the start does (Scenes), in a fresh temporary data folder, after putting every
/// static of the game and of the store and ad stand-ins back as a new process would have it.
/// </summary>
public static class GameHost
{
    public static string Dir { get; private set; }

    public static void Start(bool classic = false, int seed = 1)
    {
        ResetStatics();
        UnityEngine.Random.InitState(seed);
        Scenes.Start(classic, Path.Combine(NewDir(), "Assets"), Dir);
    }

    /// <summary>Only the engine, in a fresh data folder (for the parts that need no scene).</summary>
    public static void Empty()
    {
        ResetStatics();
        Host.Reset(Path.Combine(NewDir(), "Assets"), Dir);
    }

    /// <summary>A new process on the same phone: statics as at start, the engine reset, saved preferences read back.</summary>
    public static void Relaunch()
    {
        ResetStatics();
        Host.Reset(Path.Combine(Dir, "Assets"), Dir);
    }

    static string NewDir()
    {
        Dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(Dir, "Assets"));
        return Dir;
    }

    public static T Find<T>(string name) where T : Component => Scenes.Named[name].GetComponent<T>();

    /// <summary>Runs frames until the condition holds; false when it did not within the time.</summary>
    public static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (done()) return true;
            Host.Step();
        }
        return done();
    }

    static Dictionary<FieldInfo, object> initial;

    /// <summary>The first call records every static as the process started with it; each call puts them back.</summary>
    static void ResetStatics()
    {
        var stubs = typeof(Soomla.Store.SoomlaStore).Assembly.GetTypes()
            .Where(t => t.Namespace != null && (t.Namespace.StartsWith("Soomla") || t.Namespace.StartsWith("Heyzap")));
        var fields = typeof(Bootstrap).Assembly.GetTypes().Concat(stubs).Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral);
        if (initial == null) initial = fields.ToDictionary(f => f, f => f.GetValue(null));
        foreach (var pair in initial)
        {
            object v = pair.Key.GetValue(null);
            if (!pair.Key.IsInitOnly) pair.Key.SetValue(null, pair.Value);
            else if (v is IList list) list.Clear();
            else if (v is IDictionary map) map.Clear();
            else if (v != null && !pair.Key.FieldType.IsValueType)
                foreach (FieldInfo g in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(g => !g.IsInitOnly))
                    g.SetValue(v, g.FieldType.IsValueType ? Activator.CreateInstance(g.FieldType) : null);
        }
    }
}
