// Stand-in for DOTween (DG.Tweening): the chained settings and controls the app calls on tweens and
// sequences. Like DOTween they do nothing on a null or killed tween and return it.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
                t.easeType = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.startupDone)
                t.delay = delay > 0f ? delay : 0f;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null && t.active)
                t.id = id;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onComplete = action;
            return t;
        }

        // Puts t on the sequence's timeline at atPosition (seconds); t's delay is added after it.
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && s.active && t != null && t.active && !t.isSequenced && t != s)
                s.AddTween(atPosition, t);
            return s;
        }

        // Calls callback at the sequence's current end.
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && s.active && callback != null)
                s.AddCallback(s.Duration, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Stops the tween; complete first jumps it to its end (firing OnComplete).
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null && t.active)
                t.DoKill(complete);
        }
    }
}
