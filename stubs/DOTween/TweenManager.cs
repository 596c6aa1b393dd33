// Stand-in for DOTween (DG.Tweening): the list of running tweens and the hidden updater that advances them.
// The updater is a DontDestroyOnLoad GameObject made on first use; its Update moves every tween by
// Time.deltaTime. A tween made during a frame starts moving on the next update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> s_Active = new List<Tween>();
        private static DOTweenComponent s_Updater;

        internal static void EnsureUpdater()
        {
            if (s_Updater != null)
                return;
            // An updater that was destroyed (e.g. by StandIn.Reset) takes the tweens it ran with it.
            if (!ReferenceEquals(s_Updater, null))
                KillAll();
            GameObject go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_Updater = go.AddComponent<DOTweenComponent>();
        }

        internal static void Add(Tween t)
        {
            EnsureUpdater();
            s_Active.Add(t);
        }

        internal static Tweener AddTweener(object target, float duration, Action startup, Action<float> apply)
        {
            Tweener t = new Tweener(target, duration, startup, apply);
            Add(t);
            return t;
        }

        internal static void RemoveForSequence(Tween t)
        {
            s_Active.Remove(t);
        }

        internal static void Update(float deltaTime)
        {
            Tween[] tweens = s_Active.ToArray();
            foreach (Tween t in tweens)
            {
                if (!t.active || t.isSequenced)
                    continue;
                t.Goto(t.elapsed + deltaTime);
                // auto-kill once complete
                if (t.isComplete)
                    t.DoKill(false);
            }
            s_Active.RemoveAll(t => !t.active || t.isSequenced);
        }

        internal static int Kill(object targetOrId, bool complete)
        {
            if (targetOrId == null)
                return 0;
            List<Tween> found = s_Active.FindAll(t => t.active && !t.isSequenced
                && ((t.id != null && targetOrId.Equals(t.id))
                    || (t.target != null && targetOrId.Equals(t.target))));
            int count = 0;
            foreach (Tween t in found)
            {
                if (!t.active)
                    continue;
                t.DoKill(complete);
                count++;
            }
            s_Active.RemoveAll(t => !t.active);
            return count;
        }

        internal static void Clear(bool destroy)
        {
            KillAll();
            if (destroy && s_Updater != null)
                UnityEngine.Object.Destroy(s_Updater.gameObject);
            if (destroy)
                s_Updater = null;
        }

        private static void KillAll()
        {
            foreach (Tween t in s_Active)
                t.DoKill(false);
            s_Active.Clear();
        }
    }

    // The hidden updater component.
    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
