// Stand-in for Unity: coroutines and what they can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        private bool Waiting()
        {
            switch (waitingFor)
            {
                case WaitForSeconds w:
                    return Time.time < w.until;
                case WaitForSecondsRealtime w:
                    // Realtime waits end on the host's simulated clock, which gains 0.02 per
                    // frame. So a one-second WaitForSecondsRealtime lasts 50 frames however long
                    // they take, unlike Unity, which counts real time.
                    return Time.realtimeSinceStartup < w.until;
                case AsyncOperation op:
                    return !op.isDone;
                case Coroutine c:
                    return !c.done;
                case CustomYieldInstruction c:
                    return c.keepWaiting;
                default:
                    return false;
            }
        }

        internal void Resume()
        {
            if (done || owner == null || Waiting())
            {
                return;
            }
            waitingFor = null;
            Step();
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    stack.Clear();
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object value = top.Current;
                if (value is WaitForSeconds w)
                {
                    w.until = Time.time + w.seconds;
                }
                else if (value is WaitForSecondsRealtime r)
                {
                    r.until = Time.realtimeSinceStartup + r.seconds;
                }
                if (value is IEnumerator nested && !(value is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = value;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float seconds;
        internal float until;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }

        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
