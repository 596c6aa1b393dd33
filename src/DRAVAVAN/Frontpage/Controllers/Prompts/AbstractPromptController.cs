/*
 * Base for prompt controllers. Show records the asset, layer and libraries, then waits for the
 * global loader to appear before it asks the UI manager to load the prompt. The load reports
 * progress to that loader and, when done, hands over the prompt instance. Subclasses override
 * HandleViewOnComplete and HandleOnPlayOutComplete and call the base versions so that the prompt
 * events stay wired. Clearing runs CleanupController before it empties the layer.
 */
using Altetia.AssetManagement;
using Altetia.Events;
using DRAVAVAN.Frontpage.UI;
using System;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Controllers.Prompts
{
    public abstract class AbstractPromptController : AbstractController
    {
        protected AbstractPrompt m_abstractPrompt;

        public AbstractPromptController() : base() { }

        public override void SetControllerType()
        {
            m_controllerType = CONTROLLER_TYPE.PROMPT_CONTROLLER;
        }

        protected override void Show(string assetKey, string forcedLayer = null, String[] requiredAssetLibraries = null)
        {
            m_ActiveAssetKey = assetKey;
            // With no forced layer the prompt goes on the "PROMPT" layer.
            m_ActiveLayerKey = (forcedLayer == null) ? "PROMPT" : forcedLayer;
            m_RequiredLibraries = requiredAssetLibraries;
            // The handler is attached before Show is called, so the shown event cannot be missed.
            // Loading starts only once the loader is visible.
            AppContent.Instance.GlobalLoader.OnLoaderShown += HandleOnLoaderShown;
            AppContent.Instance.GlobalLoader.Show();
        }

        void HandleOnLoaderShown(object sender, System.EventArgs e)
        {
            // Detaches at once, so later uses of the shared loader do not load this prompt again.
            AppContent.Instance.GlobalLoader.OnLoaderShown -= HandleOnLoaderShown;
            AppContent.Instance.UIManager.Show<AbstractPrompt>(m_ActiveAssetKey, this, false, m_ActiveLayerKey, m_RequiredLibraries)
                                       .AddProgressEventHandler(AppContent.Instance.GlobalLoader.HandleProgressUpdate)
                                       .AddCompleteEventHandler(HandleViewOnComplete);
        }

        protected virtual void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractPrompt> e)
        {
            // The prompt instance is kept for subclasses, which call AnimateUIIn and ClearSelf on
            // it.
            m_abstractPrompt = e.Loader.UIInstance;
            m_abstractPrompt.OnPlayInStart += HandleOnPlayInStart;
            m_abstractPrompt.OnPlayOutComplete += HandleOnPlayOutComplete;
        }

        protected void HandleOnPlayInStart(object sender, UIEventArgs e)
        {
            m_abstractPrompt.OnPlayInStart -= HandleOnPlayInStart;
        }
  
        protected virtual void HandleOnPlayOutComplete(object sender, UIEventArgs e)
        {
            m_abstractPrompt.OnPlayOutComplete -= HandleOnPlayOutComplete;
            // Once play-out ends the prompt's listeners are removed and the reference dropped.
            // After that, m_abstractPrompt is null until another load completes.
            m_abstractPrompt.RemoveListeners();
            m_abstractPrompt = null;
        }

        public override void ClearSelf()
        {
            ClearSelf(m_ActiveLayerKey);
        }

        protected override void ClearSelf(string layerID)
        {
            // Cleanup runs before the layer is cleared, while the view still exists.
            CleanupController();
            AppContent.Instance.UIManager.ClearLayer(layerID);
        }

        protected override void CleanupController()
        {

        }

    }
}
