// Stand-in for UnityEngine (engine core): coroutines and yield instructions. A coroutine runs to
// its first yield when started and is resumed once per frame after Update; it waits on null (one
// frame), WaitForSeconds (simulated Time), a nested IEnumerator or Coroutine, or an AsyncOperation
// (isDone). It stops when its
// MonoBehaviour is destroyed or its GameObject deactivated.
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
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal Func<bool> m_WaitUntil;

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner == null || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner != null ? owner.name : "") + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            c.m_MethodName = methodName;
            s_Running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Running)
            {
                if (ReferenceEquals(c.m_Owner, owner) && match(c))
                {
                    c.m_Done = true;
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        internal static void Clear()
        {
            s_Running.Clear();
        }

        // Resumes every coroutine whose wait is over; called once per frame after Update.
        internal static void Run()
        {
            Coroutine[] snapshot = s_Running.ToArray();
            foreach (Coroutine c in snapshot)
            {
                if (c.m_Done)
                {
                    continue;
                }
                if (c.m_Owner == null || !c.m_Owner.m_GameObject.activeInHierarchy)
                {
                    c.m_Done = true;
                    continue;
                }
                if (Engine.FrameCount < c.m_ResumeFrame || Engine.Time + 1e-6 < c.m_ResumeTime)
                {
                    continue;
                }
                if (c.m_WaitUntil != null && !c.m_WaitUntil())
                {
                    continue;
                }
                Step(c);
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        private static void Step(Coroutine c)
        {
            c.m_WaitUntil = null;
            c.m_ResumeTime = 0;
            c.m_ResumeFrame = 0;
            object current;
            try
            {
                if (!c.m_Routine.MoveNext())
                {
                    c.m_Done = true;
                    return;
                }
                current = c.m_Routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.m_Done = true;
                return;
            }
            if (c.m_Done)
            {
                return;
            }
            if (current is WaitForSeconds)
            {
                c.m_ResumeTime = Engine.Time + ((WaitForSeconds)current).m_Seconds;
                c.m_ResumeFrame = Engine.FrameCount + 1;
            }
            else if (current is Coroutine)
            {
                Coroutine inner = (Coroutine)current;
                c.m_WaitUntil = () => inner.m_Done;
            }
            else if (current is AsyncOperation)
            {
                AsyncOperation op = (AsyncOperation)current;
                c.m_WaitUntil = () => op.isDone;
            }
            else if (current is IEnumerator)
            {
                Coroutine inner = Start(c.m_Owner, (IEnumerator)current, null);
                if (inner != null && !inner.m_Done)
                {
                    c.m_WaitUntil = () => inner.m_Done;
                }
                else
                {
                    c.m_ResumeFrame = Engine.FrameCount + 1;
                }
            }
            else
            {
                // Any other yielded value waits exactly one frame here, while Unity resumes
                // WaitForEndOfFrame and WaitForFixedUpdate at their own points in the frame.
                c.m_ResumeFrame = Engine.FrameCount + 1;
            }
        }
    }
}
