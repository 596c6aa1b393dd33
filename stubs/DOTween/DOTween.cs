// Stand-in for DOTween (DG.Tweening): the static entry points (DOTween, DOVirtual), the delegates and enums
// the app names. Tweens run on the engine's frames through TweenManager.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public static class DOTween
    {
        // Kept as set. The stand-in always stops a tween whose target was destroyed, as safe mode does.
        public static bool useSafeMode = true;

        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (useSafeMode.HasValue)
                DOTween.useSafeMode = useSafeMode.Value;
            TweenManager.EnsureUpdater();
        }

        // Stops every tween without callbacks; destroy also removes the hidden updater.
        public static void Clear(bool destroy = false)
        {
            TweenManager.Clear(destroy);
        }

        // Kills the tweens whose id or target is targetOrId; complete first jumps them to their end.
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.Kill(targetOrId, complete);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            TweenManager.Add(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return TweenManager.AddTweener(null, duration,
                () => start = getter(),
                f => setter(start + (endValue - start) * f));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return TweenManager.AddTweener(null, duration,
                () => start = getter(),
                f => setter((int)System.Math.Round(start + (endValue - start) * (double)f)));
        }
    }

    public static class DOVirtual
    {
        // Tweens a float from..to, handing each new value to onVirtualUpdate.
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return TweenManager.AddTweener(null, duration,
                () => { },
                f => onVirtualUpdate(from + (to - from) * f));
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
