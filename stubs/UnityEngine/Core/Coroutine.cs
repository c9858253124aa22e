// Stand-in for the Unity engine: coroutines (Coroutine, WaitForSeconds, WaitForEndOfFrame) run by the host's frame step.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>null or any other value waits a frame; a nested IEnumerator runs to its end before the outer one goes on.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        readonly MonoBehaviour owner;
        readonly string name;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        bool done;
        object wait;
        int frame;
        double until;

        Coroutine(MonoBehaviour owner, string name) { this.owner = owner; this.name = name; }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, name);
            c.stack.Push(routine);
            running.Add(c);
            c.Advance();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (var c in running)
                if (ReferenceEquals(c.owner, owner) && (name == null || c.name == name)) c.done = true;
        }

        void Advance()
        {
            frame = Host.frame;
            wait = null;
            try
            {
                while (!done && stack.Count > 0)
                {
                    var e = stack.Peek();
                    if (!e.MoveNext()) { stack.Pop(); continue; }
                    if (done) return;
                    if (e.Current is IEnumerator nested) { stack.Push(nested); continue; }
                    wait = e.Current;
                    if (wait is WaitForSeconds w) until = Host.time + w.seconds;
                    return;
                }
            }
            catch (Exception x) { Host.Report(x); }
            done = true;
        }

        /// <summary>Resumes the coroutines due in this phase: after Update, or at the end of the frame.</summary>
        internal static void Run(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                bool due = endOfFrame ? c.wait is WaitForEndOfFrame
                    : c.wait is not WaitForEndOfFrame && c.frame < Host.frame
                      && (c.wait is WaitForSeconds ? Host.time + 1e-6 >= c.until : c.wait is not Coroutine o || o.done);
                if (due) c.Advance();
            }
            running.RemoveAll(c => c.done);
        }
    }
}
