// Engine stand-in (Unity): coroutines and what they can yield (null or a number: next frame, WaitForSeconds, an IEnumerator, a Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Resumes after that many seconds of scaled time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int frame;
        double resumeAt;
        Coroutine waitFor;
        bool done;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            running.Add(c);
            c.Run();
            return c;
        }

        // Runs until the next yield; a nested IEnumerator runs as a sub-coroutine at once.
        void Run()
        {
            waitFor = null;
            resumeAt = 0;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    Stop();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                    }
                    continue;
                }
                frame = Time.frame;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        resumeAt = Time.now + wait.seconds;
                        return;
                    case Coroutine other:
                        waitFor = other;
                        return;
                    default:
                        return;
                }
            }
        }

        void Stop()
        {
            done = true;
            running.Remove(this);
        }

        // Resumes, once per frame after the one it yielded in, every coroutine whose wait is over.
        internal static void RunDue()
        {
            foreach (var c in running.ToArray())
            {
                if (!c.done && Time.frame > c.frame && Time.now >= c.resumeAt - Time.Epsilon && (c.waitFor == null || c.waitFor.done))
                {
                    c.Run();
                }
            }
        }

        // Stops the coroutines of one behaviour, or all of them when mb is null.
        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (var c in running.ToArray())
            {
                if (ReferenceEquals(mb, null) || ReferenceEquals(c.owner, mb))
                {
                    c.Stop();
                }
            }
        }
    }
}
