// Stand-in for the Unity engine (not Unity's code): coroutines and the yield instructions.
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
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal int level;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Kind { NextFrame, Time, EndOfFrame, Fixed, Other }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal bool finished;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        Kind kind;
        int frame;
        float resumeAt;
        object waitOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner; this.root = root; this.methodName = methodName;
            stack.Push(root);
        }

        internal void Stop() => finished = true;

        internal bool Ready(Kind phase)
        {
            if (waitOn is Coroutine c) return phase == Kind.NextFrame && c.finished;
            if (waitOn is AsyncOperation op) return phase == Kind.NextFrame && op.isDone;
            if (kind == Kind.Time) return phase == Kind.NextFrame && Time.frameCount > frame && Time.time >= resumeAt;
            if (kind == Kind.NextFrame) return phase == Kind.NextFrame && Time.frameCount > frame;
            return phase == kind;
        }

        /// <summary>Runs the routine to its next yield; nested routines run in place.</summary>
        internal void Advance()
        {
            waitOn = null;
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e) { Debug.LogException(e); finished = true; return; }
                if (finished) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { finished = true; return; }
                    continue;
                }
                object y = top.Current;
                frame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case Coroutine c when c.finished: continue;
                    case Coroutine c: waitOn = c; kind = Kind.Other; return;
                    case AsyncOperation op when op.isDone: continue;
                    case AsyncOperation op: waitOn = op; kind = Kind.Other; return;
                    case WaitForSeconds w: kind = Kind.Time; resumeAt = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: kind = Kind.EndOfFrame; return;
                    case WaitForFixedUpdate _: kind = Kind.Fixed; return;
                    default: kind = Kind.NextFrame; return;
                }
            }
        }
    }
}
