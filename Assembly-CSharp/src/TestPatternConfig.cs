/*
 * Holds two helpers. TargetFrameRate applies the time scale, vsync and frame rate set in the
 * inspector on Awake. TestPatternConfig reads and writes a key=value text file under
 * Application.dataPath. Parse fills a static dictionary that GetBool and GetString read, so Parse
 * must run first. WriteConfig and ClearConfig rewrite the file but do not reload the dictionary.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TargetFrameRate : MonoBehaviour
{
    public int target, vSyncCount;
    public float timeScale;

    void Awake()
    {
        // A timeScale left at 0 stops scaled time.
        Time.timeScale = timeScale;
        QualitySettings.vSyncCount = vSyncCount;
        Application.targetFrameRate = target;
    }
}


public class TestPatternConfig
{
    public const string CONFIG_FILE = "TestPatternConfig.txt";
    private static Dictionary<string, string> configs = new Dictionary<string, string>();

    public static void Parse(string filename)
    {
        configs.Clear();
        string str = System.IO.File.ReadAllText(System.IO.Path.Combine(UnityEngine.Application.dataPath, filename));
        StringReader reader = new StringReader(str);
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            string[] keyValue = line.Split('=');
            // Only lines with exactly one '=' count, so "a=b=c" and blank lines are skipped. A
            // repeated key makes Dictionary.Add throw.
            if (keyValue.Length == 2)
            {
                configs.Add(keyValue[0].Trim(), keyValue[1].Trim());
            }
        }

    }


    public static void Parse()
    {
        Parse(CONFIG_FILE);
    }

    public static bool GetBool(string key)
    {
        if (configs.ContainsKey(key))
        {
            string value = configs[key];
            // bool.Parse accepts only true or false, ignoring case, and throws on anything else.
            return bool.Parse(value);
        }

        return false;
    }


    public static string GetString(string key)
    {
        // Throws KeyNotFoundException if the key was not parsed.
        return configs[key];
    }

    public static bool IsTestingPattern()
    {
        return GetBool("TEST_PATTERN");
    }

    public static string GetTestPattern()
    {
        return GetString("PATTERN");
    }

    public static void WriteConfig(Dictionary<string, string> data)
    {
        string str = string.Empty;

        foreach (KeyValuePair<string, string> pair in data)
        {
            str += pair.Key + "=" + pair.Value + "\n";
        }

        System.IO.File.WriteAllText(System.IO.Path.Combine(UnityEngine.Application.dataPath, CONFIG_FILE), str);
    }

    public static void WriteConfig(string pattern)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();

        data["TEST_PATTERN"] = "true";
        data["PATTERN"] = pattern;
        WriteConfig(data);
    }

    public static void ClearConfig()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();

        data["TEST_PATTERN"] = "false";
        data["PATTERN"] = "pattern";
        WriteConfig(data);
    }
}
