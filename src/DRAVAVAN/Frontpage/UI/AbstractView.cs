/*
 * Base class for views. It gates the view's entry on two events, which can arrive in either order.
 * PlayIn shows the global loader and records the main scroll rect's settings. PlayInComplete plays
 * an optional random ad first, and the UI animates in only once that ad step has finished and
 * AnimateUIIn has also been requested. After animating in, the view attaches listeners, plays both
 * HUDs in, restores the scroll flags and enables pull-to-refresh. DisposeSelf detaches the refresh
 * handler, disposes the scrollbar it created and calls the subclass RemoveListeners.
 */
using System;
using System.Collections.Generic;
using Altetia.UI;
using UnityEngine;
using UnityEngine.UI;
using Altetia.AssetManagement;
using DRAVAVAN.Frontpage.UI.HUD;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.UI.Controls;
using Altetia.Events;

namespace DRAVAVAN.Frontpage.UI
{
    /// <summary>
    /// Abstract View class.
    /// </summary>
    [UILayer("VIEW")]
    public abstract class AbstractView : BaseFrontpageUI
    {
        [Header("ScrollRects:")]
        [SerializeField] protected ScrollRect m_uiMainScrollRect;
        /// <summary>
        /// When false, AddScrollbar returns at once and the scroll rect keeps whatever vertical
        /// scrollbar it already had.
        /// </summary>
        [SerializeField] protected bool shouldHaveScrollbar;
        [SerializeField] protected PullToRefreshBehaviour pullToRefreshBehaviour;
        [SerializeField] CanvasGroup canvasGroup;

		/// <summary>
		/// Ad settings passed on to the random ad call in PlayInComplete; a null or empty list
		/// skips the ad entirely.
		/// </summary>
		private List<string> m_lstViewAdTypes = null;
        private float m_fViewAdThreshold;

        private Vector2 m_InitialScrollerAnchoredPos = Vector2.zero;
        /// <summary>
        /// Scroll flags captured in PlayIn and written back in AnimateUIInComplete.
        /// </summary>
        private bool m_bInitialHorizontalScroller;
        private bool m_bInitialVerticalScroller;

        public abstract void RemoveListeners();

        /// <summary>
        /// Guards AnimateUIIn so that hiding the loader, setting the alpha and calling
        /// AnimateUIInComplete happen at most once.
        /// </summary>
        protected bool m_bHasAnimatedIn;

        /// <summary>
        /// m_bPlayInComplete is set when the ad step ends and m_bWaitForPlayInComplete when
        /// AnimateUIIn is requested; whichever of the two comes second triggers the animation.
        /// </summary>
        protected bool m_bPlayInComplete = false;
        protected bool m_bWaitForPlayInComplete = false;

        private ScrollbarFadeBehaviour scrollbar;
        private string location;

        public virtual void AddListeners()
        {
            
        }

        /// <summary>
        /// The values only take effect if they are set before PlayInComplete runs, because that is
        /// where they are read.
        /// </summary>
        protected virtual void SetViewAdParameters(float _threshold, List<string> _adTypes, string loc)
        {
            m_fViewAdThreshold = _threshold;
            m_lstViewAdTypes = _adTypes;
            location = loc;
        }

        public override void PlayIn()
        {
            // The loader and the scroll snapshot are used only when a main scroll rect is
            // assigned; AnimateUIIn hides the loader again.
            if (m_uiMainScrollRect != null)
            {
                AddScrollbar();


                AppContent.Instance.GlobalLoader.Show();

                m_InitialScrollerAnchoredPos = m_uiMainScrollRect.gameObject.GetComponent<RectTransform>().anchoredPosition;

                m_bInitialHorizontalScroller = m_uiMainScrollRect.horizontal;
                m_bInitialVerticalScroller = m_uiMainScrollRect.vertical;
            }

            base.PlayIn();
        }

        private void AddScrollbar()
        {
            if (!shouldHaveScrollbar)
            {
                return;
            }
            // The scrollbar is created from a prefab and parented under the scroll rect. Its
            // offsets are then zeroed, it is made 10 units wide and 30 shorter than its anchor
            // span, and it is shifted by (-10, -15).
            scrollbar = AssetManager.Instance.GetNewAssetComponent<ScrollbarFadeBehaviour>("Scrollbar.prefab");
            scrollbar.transform.SetParent(m_uiMainScrollRect.transform);
            scrollbar.transform.localScale = Vector3.one;
            var scrollbarRectTransform = scrollbar.GetComponent<RectTransform>();
            scrollbarRectTransform.offsetMax = new Vector2(0f, 0f);
            scrollbarRectTransform.offsetMin = new Vector2(0f, 0f);
            scrollbarRectTransform.sizeDelta = new Vector2(10f, -30f);
            scrollbarRectTransform.anchoredPosition = new Vector2(-10f, -15f);

            // Set up as the vertical scrollbar with AutoHide, so it appears only when the content
            // needs vertical scrolling.
            m_uiMainScrollRect.verticalScrollbar = scrollbar.Scrollbar;
            m_uiMainScrollRect.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHide;
        }

        public override void PlayInComplete()
        {
            // If a deeplink is being handled or there are no ad types, completion runs straight
            // away. Otherwise HandleRandomAdComplete is passed as the ad call's callback, so
            // base.PlayInComplete is reached on both paths.
            if (DeeplinkUtil.IsHandlingDeeplink || m_lstViewAdTypes == null || m_lstViewAdTypes.Count < 1)
            {
                HandleRandomAdComplete();
                return;
            }
            AdNetworkUtil.PlayRandomAd(m_fViewAdThreshold, m_lstViewAdTypes, HandleRandomAdComplete, location);
        }

        private void HandlePullToRefresh(object sender, EventArgs e)
        {
            RefreshView();
        }

        protected virtual void RefreshView()
        {

        }

        protected virtual void RefreshViewOnComplete()
        {
            if (pullToRefreshBehaviour != null)
            {
                pullToRefreshBehaviour.DispatchRefreshComplete();
            }
        }

		/// <summary>
		/// Clears the deeplink flag and completes any pending AnimateUIIn request before the base
		/// completion runs.
		/// </summary>
		private void HandleRandomAdComplete()
		{
            // We don't need to check for whether or not an ad has been shown. This function will only be called at the end of a
            // random ad show, an ad deeplink handler request show, or a non-random ad show that returns false because no ad was shown.
            DeeplinkUtil.IsHandlingDeeplink = false;
            m_bPlayInComplete = true;
            if (m_bWaitForPlayInComplete)
            {
                AnimateUIIn();
            }
            base.PlayInComplete();
        }

        public virtual void AnimateUIIn()
        {
            // The request flag is set before the checks. A call made before play-in completes
            // therefore returns early, and HandleRandomAdComplete repeats the call later.
            m_bWaitForPlayInComplete = true;
            if (IsDisposed || m_bHasAnimatedIn || !m_bPlayInComplete)
            {
                return;
            }
            AppContent.Instance.GlobalLoader.Hide();
            m_bHasAnimatedIn = true;
            if (canvasGroup != null)
            {
                canvasGroup.alpha = 1f;
            }
            AnimateUIInComplete();
        }

        protected virtual void AnimateUIInComplete()
        {
            // Stops here if the view was disposed while it was animating in.
            if (IsDisposed)
            {
                return;
            }
            AddListeners();

            HUDTop.DispatchTopHUDPlayIn();
            HUDBottom.DispatchBottomHUDPlayIn();

            if (m_uiMainScrollRect!= null)
            {
                // Restores the horizontal and vertical flags saved in PlayIn.
                m_uiMainScrollRect.horizontal = m_bInitialHorizontalScroller;
                m_uiMainScrollRect.vertical = m_bInitialVerticalScroller;
            }

            if (pullToRefreshBehaviour != null)
            {
                // The handler is subscribed only here and removed in DisposeSelf, so
                // pull-to-refresh works only after the view has animated in.
                pullToRefreshBehaviour.HandlePullToRefresh += HandlePullToRefresh;
                pullToRefreshBehaviour.EnablePullToRefresh();
            }
        }

        /// <summary>
        /// Undoes what AnimateUIInComplete and AddScrollbar set up, then drops the ad list before
        /// the base disposal runs.
        /// </summary>
        protected override void DisposeSelf()
        {
            if (pullToRefreshBehaviour != null)
            {
                pullToRefreshBehaviour.HandlePullToRefresh -= HandlePullToRefresh;
            }
            if (scrollbar != null)
            {
                scrollbar.Dispose();
                scrollbar = null;
            }
            RemoveListeners();
            m_lstViewAdTypes = null;
            base.DisposeSelf();
        }
    }
}
