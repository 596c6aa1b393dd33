/*
 * Shows a scrollbar only while it is in use: any value change or change in handle size fades its
 * CanvasGroup in, and once scrollbarWaitToFadeTime passes with neither, Update fades it out.
 * FadeIn and FadeOut track the visible state so repeated calls don't restart a fade, and both go
 * through Fade, which kills the previous alpha tween by its DOTween id before starting the next.
 */
using Altetia.Core;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace DRAVAVAN.Frontpage.UI.Controls
{
    public class ScrollbarFadeBehaviour : KMonoBehaviour
    {
        [SerializeField]
        private float scrollbarWaitToFadeTime = 0.15f;

        [SerializeField]
        private float scrollbarFadeInTime = 0.15f;

        [SerializeField]
        private float scrollbarFadeOutTime = 0.15f;

        private Scrollbar scrollbar;
        private CanvasGroup canvasGroup;

        private float elapsedTime = 0;
        private bool isShowing = false;
        private float lastSize;
        /// <summary>
        /// Holds the CanvasGroup's hash code, used as the tween id so the next Fade or DisposeSelf
        /// can kill the running tween.
        /// </summary>
        private uint fadeDOTweenId;

        public Scrollbar Scrollbar
        {
            get { return scrollbar; }
            set { scrollbar = value; }
        }

        public override void Awake()
        {
            base.Awake();

            canvasGroup = this.GetComponent<CanvasGroup>();

            FadeOut();

            // The Scrollbar is taken from this same GameObject; the public Scrollbar setter can
            // replace it, but the value listener is added only here.
            scrollbar = this.GetComponent<Scrollbar>();

            if (this.scrollbar != null)
            {
                this.scrollbar.onValueChanged.AddListener(this.OnScrollbarValueChanged);
                this.lastSize = this.scrollbar.size;
            }
        }

        private void Update()
        {
            if (this.scrollbar == null)
            {
                return;
            }

            this.elapsedTime += Time.deltaTime;

            // A size change, such as the content growing, counts as activity even without
            // scrolling.
            if (this.lastSize != this.scrollbar.size)
            {
                this.elapsedTime = 0;
                this.FadeIn();
            }

            // With the default 0.15 seconds, the bar starts fading once 0.15 s pass without a
            // value or size change; FadeOut ignores the repeat calls on later frames.
            if (this.elapsedTime > this.scrollbarWaitToFadeTime)
            {
                this.FadeOut();
            }

            this.lastSize = this.scrollbar.size;
        }

        private void OnScrollbarValueChanged(float value)
        {
            this.elapsedTime = 0;

            this.FadeIn();
        }

        private void FadeIn()
        {
            if (this.isShowing || IsDisposed)
            {
                return;
            }

            this.isShowing = true;

            this.Fade(this.canvasGroup, 1.0f, this.scrollbarFadeInTime, 0f, DG.Tweening.Ease.OutQuad);
        }

        private void FadeOut()
        {
            if (this.isShowing == false || IsDisposed)
            {
                return;
            }

            this.isShowing = false;

            this.Fade(this.canvasGroup, 0f, this.scrollbarFadeOutTime, 0f, DG.Tweening.Ease.OutQuad);
        }

        private void Fade(CanvasGroup cgroup, float endValue, float duration, float delay = 0.0f, DG.Tweening.Ease ease = DG.Tweening.Ease.Linear, DG.Tweening.TweenCallback handleDOTweenOnComplete = null)
        {
            DG.Tweening.DOTween.Kill(fadeDOTweenId);
            fadeDOTweenId = (uint)cgroup.GetHashCode();

            // The tween animates a local copy starting from the current alpha, so a fade that
            // reverses midway continues from the partial value, and OnUpdate writes each step
            // back.
            float startValue = cgroup.alpha;

            DG.Tweening.DOTween.To(() => startValue,
                             value => startValue = value, endValue, duration)
                                   .SetDelay(delay).SetEase(ease).SetId(fadeDOTweenId).OnUpdate(() =>
                                   {
                                       if (cgroup != null)
                                       {
                                           cgroup.alpha = startValue;
                                       }
                                   });
        }

        protected override void DisposeSelf()
        {
            DG.Tweening.DOTween.Kill(fadeDOTweenId);
            if (this.scrollbar != null)
            {
                this.scrollbar.onValueChanged.RemoveListener(this.OnScrollbarValueChanged);
                this.scrollbar = null;
            }
            base.DisposeSelf();
        }
    }
}
