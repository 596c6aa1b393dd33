/*
 * Shows an AbstractError view through the UI manager and sends load progress to the global loader.
 * When loading completes, it subscribes to the view's play-in-start and play-out-complete events.
 * Play-in start hides the loader, and play-out complete drops the view reference. Each handler
 * unsubscribes itself, so it runs once per shown view. ClearSelf clears the layer recorded by the
 * last Show.
 */
using DRAVAVAN.Frontpage.UI;
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Controllers.Errors
{
    public class AbstractErrorController : AbstractController
    {
        protected AbstractError m_abstractError;

        public AbstractErrorController()
            : base()
        {

        }

        public override void SetControllerType()
        {
        	m_controllerType = CONTROLLER_TYPE.ERROR_CONTROLLER;
        }

        public override void Show()
        {
        }

        /// <summary>
        /// The layer key is stored as given, even when it is null, so ClearSelf later clears that
        /// same value.
        /// </summary>
        protected override void Show(string assetKey, string _forcedLayer = null, string[] requiredAssetLibraries = null)
        {
            m_ActiveAssetKey = assetKey;
            m_ActiveLayerKey = _forcedLayer;

            AppContent.Instance.UIManager
                .Show<AbstractError>(m_ActiveAssetKey, this, false, m_ActiveLayerKey, requiredAssetLibraries)
                .AddProgressEventHandler(AppContent.Instance.GlobalLoader.HandleProgressUpdate)
                .AddCompleteEventHandler(HandleViewOnComplete);
        }

        protected virtual void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractError> e)
        {
            m_abstractError = e.Loader.UIInstance;
            m_abstractError.OnPlayInStart += HandleOnPlayInStart;
            m_abstractError.OnPlayOutComplete += HandleOnPlayOutComplete;
        }

        protected void HandleOnPlayInStart(object sender, UIEventArgs e)
        {
            m_abstractError.OnPlayInStart -= HandleOnPlayInStart;
            AppContent.Instance.GlobalLoader.Hide();
        }
        
        protected virtual void HandleOnPlayOutComplete(object sender, UIEventArgs e)
        {
            m_abstractError.OnPlayOutComplete -= HandleOnPlayOutComplete;
            // After this the controller holds no view; a new Show must complete before the
            // handlers can run again.
            m_abstractError = null;
        }

        public override void ClearSelf()
        {
            ClearSelf(m_ActiveLayerKey);
        }

        protected override void ClearSelf(string layerID)
        {
            CleanupController();
            AppContent.Instance.UIManager.ClearLayer(layerID);
        }

        protected override void CleanupController()
        {

        }
    }
}
