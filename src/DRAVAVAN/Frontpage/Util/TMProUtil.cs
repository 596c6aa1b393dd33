/*
 * Static helpers that animate TextMeshPro UI text with DOTween, either fading its alpha or
 * counting a number up. Each returns an id built from the component's hash code, so callers can
 * stop the tween later through Kill.
 */
using TMPro;
using DG.Tweening;
using UnityEngine;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Util
{
    public static class TMProUtil
    {
        public static uint DOTweenTextMeshProUGUIFade(TextMeshProUGUI tmProUGUI, float endValue, float duration, float delay = 0f, Ease ease = Ease.Linear, TweenCallback handleDOTweenOnComplete = null)
        {
            // The hash code is cast unchecked, so a negative value wraps: -1 becomes 4294967295.
            // The fade is tagged with this same id.
            uint tweenId = (uint)tmProUGUI.GetHashCode();

            tmProUGUI.DOKill();

            float alpha = tmProUGUI.alpha;

            // The tween animates a local copy, and each update writes it back. The write is
            // skipped once the component compares equal to null, as a destroyed Unity object does.
            DOTween.To(() => alpha, x => alpha = x, endValue, duration)
                .SetDelay(delay)
                .SetEase(ease).SetId(tweenId)
                .OnUpdate(() =>
                {
                    if (tmProUGUI != null)
                        tmProUGUI.alpha = alpha;
                })
                .OnComplete(() => HandleDOTweenTMProFadeOnComplete(handleDOTweenOnComplete));

            return tweenId;
        }

        static void HandleDOTweenTMProFadeOnComplete(TweenCallback handleDOTweenOnComplete)
        {
            if (handleDOTweenOnComplete != null)
                handleDOTweenOnComplete();
        }

        public static uint DOTweenNumberTween(TextMeshProUGUI tmProUGUI, int endValue, float duration, float delay, Ease ease, string prefix = null)
        {
            uint tweenId = (uint)tmProUGUI.GetHashCode();
            int amount = 0;
            DOTween.To(() => amount, x => amount = x, endValue, .5f)
                .SetDelay(delay)
                .SetEase(Ease.OutQuad).OnUpdate(() =>
                {
                    // A null prefix adds nothing to the text. N0 formats with group separators and
                    // no decimals, so 12345 shows as 12,345 in a culture that uses commas.
                    tmProUGUI.text = prefix + amount.ToString("N0");
                });

            return tweenId;
        }

        public static void Kill(uint id)
        {
            DOTween.Kill(id);
        }
    }
}
