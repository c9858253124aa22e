// Stand-in for Unity's Android bridge: no device here, so every Java call is printed as one line and kept in AndroidJavaObject.Calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call made, as printed (e.g. "android: com.x.Y.submitScore(LEADERBOARD, 12)"); the host and tests read and clear it.</summary>
        public static readonly List<string> Calls = new List<string>();
        readonly string className;

        private protected AndroidJavaObject(string className) { this.className = className; }

        static void Log(string what, object[] args)
        {
            string line = "android: " + what + (args == null ? "" : "(" + string.Join(", ", args.Select(Format)) + ")");
            Calls.Add(line);
            Console.WriteLine(line);
        }
        static string Format(object a) => a switch { null => "null", AndroidJavaObject o => o.className, AndroidJavaProxy p => p.javaInterface.className, _ => a.ToString() };

        /// <summary>The answer of a typed call: the file bridge's directories are real folders; anything else is the type's default.</summary>
        static T Answer<T>(string member)
        {
            string dir = member == "getDocumentDirectory" ? Application.persistentDataPath
                : member == "getTemporaryDirectory" ? Path.Combine(Path.GetTempPath(), "android-cache") : null;
            if (dir == null || typeof(T) != typeof(string)) return default;
            Directory.CreateDirectory(dir);
            return (T)(object)dir;
        }

        public void CallStatic(string methodName, params object[] args) => Log(className + "." + methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) { CallStatic(methodName, args); return Answer<T>(methodName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }
    }
}
