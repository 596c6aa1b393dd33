/*
 * Base class for web view screens. Show stores the asset and layer, shows the global loader, and
 * loads the prefab only after the loader reports it is shown. PlayIn and PlayOut slide m_Visuals
 * horizontally, or finish at once when it is unset. ClearSelf() runs PlayOut, whose completion
 * calls ClearSelf(layer), which runs CleanupController and then clears the layer.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Altetia.Events;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;

namespace DRAVAVAN.Frontpage.Controllers.WebViews
{
    public abstract class AbstractWebViewController : AbstractController
    {
        /// <summary>
        /// The loaded content instance, set when loading completes and nulled after play-out.
        /// </summary>
        protected AbstractWebViewContent abstractWebView;
        /// <summary>
        /// Set by subclasses. When it is null, play-in and play-out complete immediately.
        /// </summary>
        protected RectTransform m_Visuals;

        protected AbstractWebViewController() : base()
        {
        }

        public override void SetControllerType()
        {
            m_controllerType = CONTROLLER_TYPE.WEBVIEW_CONTROLLER;
        }

        protected override void Show(string assetKey, string forcedLayer = null, string[] requiredAssetLibraries = null)
        {
            m_ActiveAssetKey = assetKey;
            // A null layer defaults to "WEBVIEW".
            m_ActiveLayerKey = forcedLayer == null ? "WEBVIEW" : forcedLayer;
            m_RequiredLibraries = requiredAssetLibraries;

            //show loader
            AppContent.Instance.GlobalLoader.OnLoaderShown += HandleOnLoaderShown;
            AppContent.Instance.GlobalLoader.Show();
        }

        private void HandleOnLoaderShown(object sender, EventArgs e)
        {
            // Unsubscribes itself, so each Show loads the prefab only once.
            AppContent.Instance.GlobalLoader.OnLoaderShown -= HandleOnLoaderShown;

            AppContent.Instance.UIManager.Show<AbstractWebViewContent>(m_ActiveAssetKey, this, false, m_ActiveLayerKey, m_RequiredLibraries)
                    .AddProgressEventHandler(AppContent.Instance.GlobalLoader.HandleProgressUpdate)
                    .AddCompleteEventHandler(HandleViewOnComplete);
        }

        protected virtual void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractWebViewContent> e)
        {
            abstractWebView = e.Loader.UIInstance;

            abstractWebView.OnPlayInStart += HandleOnPlayInStart;
            abstractWebView.OnPlayOutComplete += HandleOnPlayOutComplete;
        }

        protected void HandleOnPlayInStart(object sender, UIEventArgs e)
        {
            abstractWebView.OnPlayInStart -= HandleOnPlayInStart;
        }

        protected virtual void HandleOnPlayOutComplete(object sender, UIEventArgs e)
        {
            abstractWebView.OnPlayOutComplete -= HandleOnPlayOutComplete;

            abstractWebView = null;
        }

        public virtual void PlayIn()
        {
            if (m_Visuals != null)
            {
                // 500 / 1000f is a 0.5 second slide to X 0, easing out.
                m_Visuals.DOAnchorPosX(0, 500 / 1000f).SetEase(Ease.OutQuad).OnComplete(PlayInComplete);
            }
            else
            {
                PlayInComplete();
            }
        }

        public virtual void PlayInComplete()
        {
            
        }

        public virtual void PlayOut()
        {
            if(m_Visuals != null)
            {
                // Slides back out to X 800 over 0.5 seconds, easing in, before clearing.
                m_Visuals.DOAnchorPosX(800, 500 / 1000f).SetEase(Ease.InQuad).OnComplete(PlayOutComplete);
            }
            else
            {
                PlayOutComplete();
            }
        }

        public virtual void PlayOutComplete()
        {
            ClearSelf(m_ActiveLayerKey);
        }

        public override void ClearSelf()
        {
            PlayOut();
        }

        protected override void ClearSelf(string layerID)
        {
            // Cleanup runs before the layer is cleared, so subclasses still have their content
            // during cleanup.
            CleanupController();
            AppContent.Instance.UIManager.ClearLayer(layerID);
        }

        protected override void CleanupController()
        {
        }
    }
}
