// Stand-in for the game engine's UnityEvent: a list of listeners, invoked in order.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> Listeners = new List<Delegate>();
        internal readonly List<(Object Target, MethodInfo Method, object Argument)> PersistentCalls = new List<(Object, MethodInfo, object)>();

        internal void InvokePersistentCalls()
        {
            foreach (var (target, method, argument) in PersistentCalls.ToArray())
            {
                if (target)
                    method.Invoke(target, new[] { argument });
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Listeners.Add(call);
        public void RemoveListener(UnityAction call) => Listeners.Remove(call);
        public void RemoveAllListeners() => Listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction listener in Listeners.ToArray())
                listener();
            InvokePersistentCalls();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => Listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in Listeners.ToArray())
                listener(arg0);
        }
    }
}
