// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence. A tween waits its delay, reads its start
// value when it starts, moves to its end over its duration (eased) and fires OnUpdate each step and
// OnComplete once at the end. A Sequence plays its children on a timeline of its own.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float delay;
        internal Ease easeType;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        internal bool active = true;    // false once killed
        internal bool isSequenced;      // played by a Sequence, not by TweenManager
        internal bool startupDone;
        internal bool isComplete;
        internal float elapsed;         // time on the tween's own timeline, delay included

        internal abstract float Duration { get; }

        internal float FullDuration
        {
            get { return delay + Duration; }
        }

        // Reads the start values; false stops the tween.
        internal abstract bool Startup();

        // Applies the state at position (0..Duration, delay excluded); false stops the tween.
        internal abstract bool Apply(float position, bool atEnd);

        // Moves the tween to time on its own timeline (delay included), firing its callbacks.
        internal void Goto(float time)
        {
            if (!active || isComplete)
                return;
            elapsed = time;
            if (time < delay)
                return;
            if (!startupDone)
            {
                startupDone = true;
                if (!Startup())
                {
                    DoKill(false);
                    return;
                }
            }
            float duration = Duration;
            bool atEnd = time - delay >= duration;
            if (!Apply(atEnd ? duration : time - delay, atEnd))
            {
                DoKill(false);
                return;
            }
            if (!active)
                return;
            Call(onUpdate);
            if (!active || !atEnd)
                return;
            isComplete = true;
            Call(onComplete);
        }

        internal virtual void DoKill(bool complete)
        {
            if (!active)
                return;
            if (complete && !isComplete)
                Goto(float.PositiveInfinity);
            active = false;
        }

        // A callback that throws is logged; the tween goes on.
        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("DOTween callback error: " + e);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly float m_Duration;
        private readonly Action m_Startup;
        private readonly Action<float> m_Apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            m_Duration = duration > 0f ? duration : 0f;
            m_Startup = startup;
            m_Apply = apply;
            easeType = Ease.OutQuad;
        }

        internal override float Duration
        {
            get { return m_Duration; }
        }

        internal override bool Startup()
        {
            return Run(m_Startup);
        }

        internal override bool Apply(float position, bool atEnd)
        {
            float f = atEnd || m_Duration <= 0f ? 1f : EaseCurves.Evaluate(easeType, position / m_Duration);
            return Run(() => m_Apply(f));
        }

        // A destroyed target or a throwing getter/setter stops the tween (as DOTween's safe mode does).
        private bool Run(Action action)
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            if (!ReferenceEquals(o, null) && o == null)
                return false;
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("DOTween tween stopped: " + e);
                return false;
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float position;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> m_Items = new List<Item>();

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal override float Duration
        {
            get
            {
                float d = 0f;
                foreach (Item item in m_Items)
                {
                    float end = item.tween != null ? item.position + item.tween.FullDuration : item.position;
                    if (end > d)
                        d = end;
                }
                return d;
            }
        }

        internal void AddTween(float atPosition, Tween t)
        {
            TweenManager.RemoveForSequence(t);
            t.isSequenced = true;
            AddItem(new Item { position = atPosition, tween = t });
        }

        internal void AddCallback(float atPosition, TweenCallback callback)
        {
            AddItem(new Item { position = atPosition, callback = callback });
        }

        // Items stay in timeline order; equal positions keep the order they were added in.
        private void AddItem(Item item)
        {
            int i = m_Items.Count;
            while (i > 0 && m_Items[i - 1].position > item.position)
                i--;
            m_Items.Insert(i, item);
        }

        internal override bool Startup()
        {
            return true;
        }

        internal override bool Apply(float position, bool atEnd)
        {
            float d = Duration;
            float p = d;
            if (!atEnd)
            {
                p = d > 0f ? EaseCurves.Evaluate(easeType, position / d) * d : 0f;
                if (p < 0f) p = 0f;
                if (p > d) p = d;
            }
            for (int i = 0; i < m_Items.Count && active; i++)
            {
                Item item = m_Items[i];
                if (item.callback != null)
                {
                    if (!item.fired && (atEnd || p >= item.position))
                    {
                        item.fired = true;
                        Call(item.callback);
                    }
                }
                else if (atEnd)
                    item.tween.Goto(float.PositiveInfinity);
                else if (p >= item.position)
                    item.tween.Goto(p - item.position);
            }
            return true;
        }

        internal override void DoKill(bool complete)
        {
            if (!active)
                return;
            base.DoKill(complete);
            foreach (Item item in m_Items)
            {
                if (item.tween != null)
                    item.tween.DoKill(false);
            }
        }
    }
}
