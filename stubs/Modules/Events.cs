// Stand-in for the engine's UnityEngine.Events: listeners added in code (the host wires the scenes' events).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);

        /// <summary>
        /// Only listeners added in code run; Unity's Invoke also calls those wired in the
        /// Inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in listeners.ToList())
            {
                call();
            }
        }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> call) => listeners.Add(call);

        public void Invoke(T arg)
        {
            foreach (var call in listeners.ToList())
            {
                call(arg);
            }
        }
    }
}
