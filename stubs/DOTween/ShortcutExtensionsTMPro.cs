// Stand-in for DOTween Pro's TextMeshPro module (DG.Tweening): DOFade and DOText on TextMeshProUGUI labels.
using TMPro;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTMPro
    {
        public static Tweener DOFade(this TextMeshProUGUI target, float endValue, float duration)
        {
            return ShortcutExtensions.TweenFloat(target, duration, () => target.alpha, endValue, v => target.alpha = v);
        }

        // Types endValue over the label's text: the first characters are endValue's, the rest the old text's,
        // until at the end the text is endValue.
        public static Tweener DOText(this TextMeshProUGUI target, string endValue, float duration)
        {
            string start = string.Empty;
            string end = endValue ?? string.Empty;
            return TweenManager.AddTweener(target, duration,
                () => start = target.text ?? string.Empty,
                f =>
                {
                    int n = (int)System.Math.Round(end.Length * (double)f);
                    if (n < 0) n = 0;
                    if (n > end.Length) n = end.Length;
                    target.text = f >= 1f ? end : end.Substring(0, n) + (start.Length > n ? start.Substring(n) : string.Empty);
                });
        }
    }
}
