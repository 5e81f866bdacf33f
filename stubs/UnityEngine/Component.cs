// Stand-in for the engine's Component, Behaviour and MonoBehaviour, with the engine's lifecycle calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject => gameObject_;
        public Transform transform => gameObject_.transform;
        public T GetComponent<T>() => gameObject_.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject_.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject_.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject_.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool enabledState = true;

        public bool enabled
        {
            get => enabledState;
            set
            {
                if (enabledState == value)
                {
                    return;
                }
                enabledState = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken)
                {
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => enabledState && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// The routine starts even on an inactive object, unlike Unity, which refuses to start it
        /// and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
                coroutines.Remove(routine);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines)
            {
                co.done = true;
            }
            coroutines.Clear();
        }
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        float resumeAt;
        int yieldFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame => waiting is WaitForEndOfFrame;

        /// <summary>Resumes the routine if what it waits for has come; endOfFrame picks the end-of-frame pass.</summary>
        internal void Tick(bool endOfFrame)
        {
            // As in the engine, a routine that yielded this frame resumes at the next one at the earliest.
            if (done || endOfFrame != WaitsForEndOfFrame || (!endOfFrame && yieldFrame == Time.frameCount))
            {
                return;
            }
            switch (waiting)
            {
                case WaitForSeconds when Time.time < resumeAt:
                case WaitUntil u when !u.predicate():
                case Coroutine c when !c.done:
                    return;
            }
            Step();
        }

        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        owner.coroutines.Remove(this);
                        return;
                    }
                    continue;
                }
                waiting = top.Current;
                if (waiting is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (waiting is WaitForSeconds w)
                {
                    resumeAt = Time.time + w.seconds;
                }
                yieldFrame = Time.frameCount;
                return;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame { }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }
}
