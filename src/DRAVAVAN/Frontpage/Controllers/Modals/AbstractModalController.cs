/*
 * Base class for modal controllers that shows a modal view in two steps around the global loader.
 * Show records the asset key, the layer and the required libraries, then shows the loader and
 * waits for its OnLoaderShown event. Only then does it ask the UI manager to load the view,
 * sending load progress to the loader. On completion the loaded modal is stored in m_abstractModal
 * and its play-in-start and play-out-complete events are hooked. Clearing empties the active layer
 * and then runs CleanupController, which subclasses extend and finish by calling this base
 * version.
 */
using UnityEngine;

using System;

using Altetia.AssetManagement;
using Altetia.Events;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;

namespace DRAVAVAN.Frontpage.Controllers.Modals
{
	/// <summary>
	/// Abstract Modal Controller
	/// </summary>
    public abstract class AbstractModalController : AbstractController
    {
        #region Properties
        
        /// <summary>
        /// Null until the UI manager's load completes and null again after play-out completes, so
        /// subclasses use it only from HandleViewOnComplete onward.
        /// </summary>
        protected AbstractModal m_abstractModal;

		#endregion

		#region Initialization

		public AbstractModalController()
        {


        }

        public override void SetControllerType()
        {
            this.m_controllerType = CONTROLLER_TYPE.MODAL_CONTROLLER;
        }
        #endregion

		protected override void Show( string assetKey, string forcedLayer = null, string[] requiredAssetLibraries = null )
		{
			m_ActiveAssetKey         = assetKey;
			// With no forced layer the view goes on "MODAL". ClearSelf() later clears the same
			// stored key, so the view is removed from the layer it was shown on.
			m_ActiveLayerKey         = forcedLayer == null ? "MODAL" : forcedLayer;
			m_RequiredLibraries      = requiredAssetLibraries;

			// The handler is attached before the loader is shown, so it is in place whenever the
			// loader raises the event.
			AppContent.Instance.GlobalLoader.OnLoaderShown += HandleOnLoaderShown;
			AppContent.Instance.GlobalLoader.Show();
		}

		/// <summary>
		/// Handles the on loader shown.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		void HandleOnLoaderShown ( object sender, EventArgs e )
		{
			// Detached at once, so a later showing of the shared loader does not load this view a
			// second time.
			AppContent.Instance.GlobalLoader.OnLoaderShown -= HandleOnLoaderShown;

			// Show the modal view using the UIManager on the active layer
			AppContent.Instance.UIManager.Show<AbstractModal>(m_ActiveAssetKey, this, false, m_ActiveLayerKey, m_RequiredLibraries )
				.AddProgressEventHandler( AppContent.Instance.GlobalLoader.HandleProgressUpdate )
				.AddCompleteEventHandler( HandleViewOnComplete );
		}

        /// <summary>
        /// Raised from HandleOnPlayInStart with this controller as sender, when the modal starts
        /// playing in.
        /// </summary>
        public event EventHandler HandlemModalPlayInComplete;

        /// <summary>
        /// Overrides call this base first, so m_abstractModal is set and hooked before they cast
        /// and use it.
        /// </summary>
        protected virtual void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractModal> e)
        {
			m_abstractModal = e.Loader.UIInstance;


            m_abstractModal.OnPlayInStart += HandleOnPlayInStart;


            m_abstractModal.OnPlayOutComplete += HandleOnPlayOutComplete;

        }


        protected void HandleOnPlayInStart(object sender, UIEventArgs e)
        {
            // One-shot: the notification fires only for the first play-in.
            m_abstractModal.OnPlayInStart -= HandleOnPlayInStart;
            EventUtil.NotifyEvent(HandlemModalPlayInComplete, this);
        }


        protected void HandleOnPlayOutComplete(object sender, UIEventArgs e)
        {
            m_abstractModal.OnPlayInStart -= HandleOnPlayInStart;
            m_abstractModal.OnPlayOutComplete -= HandleOnPlayOutComplete;

            m_abstractModal.OnPlayOutComplete -= HandleOnPlayOutComplete;
            m_abstractModal.RemoveListeners();
            m_abstractModal = null;
            // Once listeners are removed and the reference is dropped, the UI factory is told that
            // the modal finished playing out.
            AppContent.UIFactory.ModalPlayOutComplete();
        }



        public override void ClearSelf()
        {
            ClearSelf(m_ActiveLayerKey);
        }


        /// <summary>
        /// Clears the view.
        /// </summary>
        public void ClearView()
        {
            // The view may not be loaded yet, or may already have played out.
            if (this.m_abstractModal != null)
            {
                this.m_abstractModal.ClearSelf();
            }
        }

        /// <summary>
		/// Clears the self.
		/// </summary>
		/// <param name="layerId">Layer identifier.</param>
		protected override void ClearSelf( string layerID )
		{
            // If ClearLayer throws ArgumentNullException, the exception is only logged, so
            // CleanupController below still runs.
            try
            {
                AppContent.Instance.UIManager.ClearLayer(layerID);
            }
            catch (ArgumentNullException argEx)
            {
                Debug.Log("ex: " + argEx.Message);
            }
			

			CleanupController ();
		}

		protected override void CleanupController()
		{			
			// Removes the pending loader handler if the controller is cleared before the loader
			// showed; otherwise that handler would still load the view after the clear.
			AppContent.Instance.GlobalLoader.OnLoaderShown  -= HandleOnLoaderShown;
		}
    }
}
