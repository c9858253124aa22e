// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent with 0, 1 and 3 arguments; listeners added from code).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        readonly List<TAction> calls = new List<TAction>();
        public void AddListener(TAction call) => calls.Add(call);
        public void RemoveListener(TAction call) => calls.RemoveAll(c => c.Equals(call));
        /// <summary>The listeners at the time of the call: adding or removing during Invoke changes the next one.</summary>
        protected TAction[] Listeners => calls.ToArray();
    }

    [Serializable] public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var c in Listeners) c(); }
    }

    [Serializable] public abstract class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 a) { foreach (var c in Listeners) c(a); }
    }

    [Serializable] public abstract class UnityEvent<T0, T1, T2> : UnityEventBase<UnityAction<T0, T1, T2>>
    {
        public void Invoke(T0 a, T1 b, T2 c2) { foreach (var c in Listeners) c(a, b, c2); }
    }
}
