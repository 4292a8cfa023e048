// Stand-in for the Unity engine's coroutines and yield instructions (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of the values a coroutine yields.</summary>
    public class YieldInstruction { }

    /// <summary>Resumes the coroutine once this many seconds of game time have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Resumes the coroutine after the frame is rendered.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A background operation (a scene load); a coroutine yielding it resumes when it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Only stored here; no load order depends on it, unlike Unity.
        /// </summary>
        public int priority { get; set; }
    }

    /// <summary>A running coroutine: a stack of iterators owned by a MonoBehaviour.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal bool done, endOfFrame;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        double until;
        int frame;
        object waitOn;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, root = routine, method = method };
            c.stack.Push(routine);
            owner.routines.Add(c);
            all.Add(c);
            c.Step();
            return c;
        }

        internal void Stop()
        {
            done = true;
            owner.routines.Remove(this);
            all.Remove(this);
        }

        bool Ready => !endOfFrame && Time.frameCount >= frame && Time.now >= until - 1e-6 &&
            (waitOn == null || waitOn is Coroutine c && c.done || waitOn is AsyncOperation a && a.isDone);

        void Step()
        {
            endOfFrame = false;
            waitOn = null;
            until = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count > 0) continue;
                    Stop();
                    foreach (Coroutine w in all.ToArray()) if (w.waitOn == this && !w.done) w.Step();
                    return;
                }
                frame = Time.frameCount + 1;
                switch (top.Current)
                {
                    case IEnumerator inner: stack.Push(inner); continue;
                    case WaitForSeconds w: until = Time.now + w.seconds; return;
                    case WaitForEndOfFrame _: endOfFrame = true; frame = 0; return;
                    case Coroutine _: case AsyncOperation _: waitOn = top.Current; return;
                    default: return;
                }
            }
        }

        internal static void Resume(bool atEndOfFrame)
        {
            foreach (Coroutine c in all.ToArray())
                if (!c.done && (atEndOfFrame ? c.endOfFrame : c.Ready)) c.Step();
        }
    }
}
