using System;
using System.IO;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class PostBuildSettings : ScriptableObject
{
    public const string postBuildResourcesDirectory_ = "tools/post-build-resources/";
    private const string AssetName = "PostBuildSettings";
    private const string ResourcesPath = "Scripts/Screw/Resources";

    public CopyFolder[] copies;

    public string androidSdkPath;

    [Serializable]
    public class CompilerFlag
    {
        public string fileName;
        public string flag = "-fno-objc-arc"; // "-fno-objc-arc" or "-fobjc-arc"
    }

    [Serializable]
    public class CopyFolder
    {
        /// <summary>
        /// path relative to postBuildResourcesDirectory
        /// </summary>
        public string src;
        /// <summary>
        /// path relative to Project root
        /// </summary>
        public string dst;

        public string Src
        {
            get
            {
                return PostBuildSettings.PostBuildResourcesDirectory + src;
            }
        }

        public string Dst
        {
            get
            {
                return "" ;
            }
        }
    }

    [Serializable]
    public class DeleteFile
    {
        /// <summary>
        /// path relative to Build path
        /// </summary>
        public string path;
        public string Path
        {
            get
            {
                return "" ;
            }
        }
    }
    [Serializable]
    public class AndroidBuild
    {
        public string apkName;
        public PostBuildSettings.AndroidBuildMode mode;
    }

    [Serializable]
    public class AddFiles
    {
        public string group;
        public string[] files;
    }

    public enum AndroidBuildMode
    {
        DEBUG,
        RELEASE,
    }

    public static PostBuildSettings Instance
    {
        get
        {
            return null;
        }
    }

    public static void ResetInstances()
    {

    }

    public static string PostBuildResourcesDirectory
    {
        get {
            return "";
        }
    }
}
