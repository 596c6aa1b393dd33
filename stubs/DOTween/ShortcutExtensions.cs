// Stand-in for DOTween (DG.Tweening) and its uGUI shortcuts: the DO... methods the app calls on engine
// components (Transform, RectTransform, Image, CanvasGroup) and DOKill on any component. Each tween has
// the component as its target and reads the start value when it starts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Kills the tweens whose target (or id) is this component.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        // Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return TweenManager.AddTweener(target, duration,
                () => start = target.position,
                f => target.position = Snap(Lerp(start, endValue, f), snapping));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFloat(target, duration, () => target.position.x, endValue, v =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(Snap(v, snapping), p.y, p.z);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFloat(target, duration, () => target.position.y, endValue, v =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, Snap(v, snapping), p.z);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFloat(target, duration, () => target.localPosition.y, endValue, v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, Snap(v, snapping), p.z);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.one;
            return TweenManager.AddTweener(target, duration,
                () => start = target.localScale,
                f => target.localScale = Lerp(start, endValue, f));
        }

        // The Add modes turn by endValue (Euler degrees) from the current pose; the others turn to endValue.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero;
            bool add = mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd;
            // DOTween's Fast mode turns the shortest way round, but this stub lerps each Euler
            // angle on its own. A localEulerAngles.y of 350 (Unity reports a set -10 that way)
            // tweened to 0 turns back through 350 degrees instead of 10. FastBeyond360 and the
            // other non-Add modes do the same here. The Add modes simply add to the Euler angles,
            // where DOTween turns about the transform's local or world axes.
            return TweenManager.AddTweener(target, duration,
                () => start = target.localEulerAngles,
                f => target.localEulerAngles = add
                    ? new Vector3(start.x + endValue.x * f, start.y + endValue.y * f, start.z + endValue.z * f)
                    : Lerp(start, endValue, f));
        }

        // RectTransform

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenVector2(target, duration, () => target.anchoredPosition, endValue, snapping, v => target.anchoredPosition = v);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFloat(target, duration, () => target.anchoredPosition.x, endValue,
                v => target.anchoredPosition = new Vector2(Snap(v, snapping), target.anchoredPosition.y));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenVector2(target, duration, () => target.sizeDelta, endValue, snapping, v => target.sizeDelta = v);
        }

        // Image

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color start = Color.white;
            return TweenManager.AddTweener(target, duration,
                () => start = target.color,
                f => target.color = new Color(Lerp(start.r, endValue.r, f), Lerp(start.g, endValue.g, f), Lerp(start.b, endValue.b, f), Lerp(start.a, endValue.a, f)));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return TweenFloat(target, duration, () => target.color.a, endValue, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Max(0f, Math.Min(1f, endValue));
            return TweenFloat(target, duration, () => target.fillAmount, endValue, v => target.fillAmount = v);
        }

        // CanvasGroup

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenFloat(target, duration, () => target.alpha, endValue, v => target.alpha = v);
        }

        // A tween of one float: get reads the start value when the tween starts; set takes each step's value.
        internal static Tweener TweenFloat(object target, float duration, Func<float> get, float endValue, Action<float> set)
        {
            float start = 0f;
            return TweenManager.AddTweener(target, duration, () => start = get(), f => set(Lerp(start, endValue, f)));
        }

        private static Tweener TweenVector2(object target, float duration, Func<Vector2> get, Vector2 endValue, bool snapping, Action<Vector2> set)
        {
            Vector2 start = Vector2.zero;
            return TweenManager.AddTweener(target, duration, () => start = get(),
                f => set(new Vector2(Snap(Lerp(start.x, endValue.x, f), snapping), Snap(Lerp(start.y, endValue.y, f), snapping))));
        }

        private static float Lerp(float a, float b, float f)
        {
            return a + (b - a) * f;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f));
        }

        private static float Snap(float v, bool snapping)
        {
            return snapping ? (float)Math.Round(v) : v;
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
        }
    }
}
