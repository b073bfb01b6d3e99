// Stand-in for Unity's coroutines and yield instructions: each coroutine is resumed by EngineLoop at its point of the frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }

        static readonly List<Coroutine> running = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();

        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        bool done;
        Phase phase;
        int frame;
        double until;

        Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            stack.Push(root);
        }

        // Runs to the first yield at once, as Unity does.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            running.Add(c);
            c.Advance();
            return c;
        }

        internal static void Stop(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
            {
                if (c.owner == owner)
                {
                    c.done = true;
                }
            }
        }

        void Advance()
        {
            while (!done)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                // A yielded Coroutine is treated like yield null here, so the caller resumes on a
                // later frame; in Unity, yielding a Coroutine waits until that coroutine finishes.
                phase = y is WaitForFixedUpdate ? Phase.Fixed : y is WaitForEndOfFrame ? Phase.EndOfFrame : Phase.Update;
                frame = Time.frameCount;
                until = y is WaitForSeconds w ? Time.now + w.seconds : double.NegativeInfinity;
                return;
            }
        }

        // Resumes the coroutines waiting on this point of the frame; yield null and WaitForSeconds wait at least one frame.
        internal static void Resume(Phase at)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.phase == at && (at != Phase.Update || c.frame < Time.frameCount && Time.now + 1e-5 >= c.until))
                {
                    if (c.owner == null)
                    {
                        c.done = true;
                    }
                    else
                    {
                        c.Advance();
                    }
                }
            }
            running.RemoveAll(c => c.done);
        }

        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.at <= Time.now + 1e-5 && invokes.Remove(i) && i.owner != null)
                {
                    EngineLoop.Send(i.owner, i.method);
                }
            }
        }

        internal static void Clear()
        {
            running.Clear();
            invokes.Clear();
        }
    }
}
