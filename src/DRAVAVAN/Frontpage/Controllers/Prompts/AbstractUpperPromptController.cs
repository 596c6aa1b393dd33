/*
 * Drives an upper-layer prompt through a two-stage asynchronous load. Show records the asset key,
 * the target layer (default "UPPER PROMPT") and the required libraries, then waits for the global
 * loader to appear before asking the UI manager to build the prompt view. When loading completes,
 * the instance is kept in m_abstractPrompt and the controller subscribes to its play-in and
 * play-out events. Each of those handlers unsubscribes itself, so each fires once. Clearing runs
 * CleanupController and then empties the whole active layer, so subclasses hook their teardown
 * into CleanupController.
 */
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using System;

namespace DRAVAVAN.Frontpage.Controllers.Prompts
{
    public class AbstractUpperPromptController : AbstractController
    {
        /// <summary>
        /// Null until HandleViewOnComplete runs, and set back to null once play-out completes.
        /// </summary>
        protected AbstractUpperPrompt m_abstractPrompt;

        #region public methods
        public AbstractUpperPromptController() : base() { }

        #endregion

        #region overrides

        public override void SetControllerType()
        {
            m_controllerType = CONTROLLER_TYPE.PROMPT_UPPER_CONTROLLER;
        }

        public override void Show()
        {
            // The parameterless form has no asset to load, so a subclass overrides it and calls
            // the protected overload with its prefab key.
            throw new NotSupportedException();
        }

        protected override void Show(string assetKey, string forcedLayer = null, string[] requiredAssetLibraries = null)
        {
            m_ActiveAssetKey = assetKey;
            m_ActiveLayerKey = (forcedLayer == null) ? "UPPER PROMPT" : forcedLayer;
            m_RequiredLibraries = requiredAssetLibraries;

            // Subscribing before showing the loader means OnLoaderShown cannot fire before the
            // handler is attached.
            AppContent.Instance.GlobalLoader.OnLoaderShown += HandleOnLoaderShown;
            AppContent.Instance.GlobalLoader.Show();            
        }

        private void HandleOnLoaderShown (object sender,EventArgs e)
        {
            AppContent.Instance.GlobalLoader.OnLoaderShown -= HandleOnLoaderShown;

            // Load progress feeds the global loader's progress display, and HandleViewOnComplete
            // runs once the prompt instance exists.
            AppContent.Instance.UIManager.Show<AbstractUpperPrompt> (m_ActiveAssetKey, this, false, m_ActiveLayerKey, m_RequiredLibraries)
                .AddProgressEventHandler (AppContent.Instance.GlobalLoader.HandleProgressUpdate)
                .AddCompleteEventHandler (HandleViewOnComplete);
        }

        /// <summary>
        /// Overrides should call this base first, because it assigns m_abstractPrompt, which they
        /// then use.
        /// </summary>
        protected virtual void HandleViewOnComplete (object sender, UILoaderEventArgs<AbstractUpperPrompt> e)
        {
            m_abstractPrompt = e.Loader.UIInstance;

            m_abstractPrompt.OnPlayInStart += HandleOnPlayInStart;
            m_abstractPrompt.OnPlayOutComplete += HandleOnPlayOutComplete;
        }

        protected void HandleOnPlayInStart (object sender, UIEventArgs e)
        {
            m_abstractPrompt.OnPlayInStart -= HandleOnPlayInStart;
        }

        protected virtual void HandleOnPlayOutComplete (object sender, UIEventArgs e)
        {
            m_abstractPrompt.OnPlayOutComplete -= HandleOnPlayOutComplete;
            m_abstractPrompt.RemoveListeners ();
            m_abstractPrompt = null;
        }

        public override void ClearSelf()
        {            
            // Uses the layer recorded by the protected Show, so a forced layer is cleared rather
            // than the default one.
            ClearSelf(m_ActiveLayerKey);
        }

        protected override void ClearSelf(string layerID)
        {          
            CleanupController();
            
            AppContent.Instance.UIManager.ClearLayer(layerID);
        }

        /// <summary>
        /// An empty hook that runs before the layer is cleared; subclasses detach their outside
        /// subscriptions here.
        /// </summary>
        protected override void CleanupController()
        {
                    
        }

        #endregion   
    }
}
