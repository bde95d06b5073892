// Stand-in for the Unity engine: MonoBehaviour, coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null, false);
        public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine(methodName, value, true);

        Coroutine StartCoroutine(string methodName, object value, bool hasValue)
        {
            foreach (var m in Engine.Methods(GetType(), methodName))
                if (m.GetParameters().Length == (hasValue ? 1 : 0) && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    return Coroutine.Start(this, (IEnumerator)m.Invoke(this, hasValue ? new[] { value } : null), methodName);
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        /// <summary>Stops every coroutine of this behaviour that was started by this name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (var c in Coroutine.all) if (c.owner == this && c.name == methodName) c.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// This stub gives AsyncOperation no isDone, so Coroutine.Ready treats a yielded AsyncOperation
    /// like null and resumes on the next frame. Unity waits until the operation finishes.
    /// </summary>
    public class AsyncOperation : YieldInstruction { }

    /// <summary>A running coroutine: a stack of nested iterators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal string name;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int waitFrame, eofFrame;
        float waitUntil;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(routine);
            all.Add(c);
            c.Advance(false);
            return c;
        }

        void Advance(bool inEndOfFrame)
        {
            while (!done)
            {
                if (stack.Count == 0) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Engine.LogException(owner, name ?? MethodName(top), e);
                    done = true;
                    return;
                }
                if (!more) { stack.Pop(); continue; }
                wait = top.Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                waitFrame = Engine.FrameCount;
                eofFrame = inEndOfFrame ? waitFrame + 1 : waitFrame;
                if (wait is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
        }

        static string MethodName(IEnumerator e)
        {
            string n = e.GetType().Name;   // compiler names iterators "<Method>d__N"
            int end = n.IndexOf('>');
            return n.StartsWith("<") && end > 0 ? n.Substring(1, end - 1) : n;
        }

        bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame && Engine.FrameCount >= eofFrame;
            if (endOfFrame || Engine.FrameCount <= waitFrame) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= waitUntil;
                case WWW www: return www.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        /// <summary>Resumes the coroutines that are ready; those of destroyed or inactive objects stop.</summary>
        internal static void RunAll(bool endOfFrame)
        {
            foreach (var c in all.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.Ready(endOfFrame)) c.Advance(endOfFrame);
            }
            all.RemoveAll(c => c.done);
        }
    }
}
