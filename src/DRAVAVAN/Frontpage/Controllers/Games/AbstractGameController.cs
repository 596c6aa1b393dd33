/*
 * Shows an AbstractGame view in two steps. Show records the asset key, the layer (defaulting to
 * "Games") and the libraries, then shows the global loader and waits for its shown event before
 * asking the UI manager to load the view. Load progress goes to the loader. On completion the
 * controller subscribes to the view's play events, and play-out complete removes the view's
 * listeners and drops the reference. ClearView asks a live view to clear itself, while ClearSelf
 * clears the recorded layer.
 */
using System;
using Altetia.AssetManagement;
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Controllers.Games
{
	public class AbstractGameController : AbstractController
	{
		protected DRAVAVAN.Frontpage.UI.Games.AbstractGame m_abstractGame;

		public AbstractGameController() : base()
		{

		}

		public override void SetControllerType()
		{
			m_controllerType = CONTROLLER_TYPE.GAME_CONTROLLER;
		}

		public override void Show()
		{
		}

		protected override void Show(string assetKey, string forcedLayer = null, string[] requiredAssetLibraries = null)
		{
			m_ActiveAssetKey = assetKey;
			m_ActiveLayerKey = forcedLayer == null ? "Games" : forcedLayer;
			m_RequiredLibraries = requiredAssetLibraries;

			// The handler is subscribed before the loader is shown, so it is already in place when
			// the shown event fires. It then removes itself, so later loader shows do not load the
			// view again.
			AppContent.Instance.GlobalLoader.OnLoaderShown += HandleOnLoaderShown;
			AppContent.Instance.GlobalLoader.Show();
		}

		private void HandleOnLoaderShown(object sender, EventArgs e)
		{
			AppContent.Instance.GlobalLoader.OnLoaderShown -= HandleOnLoaderShown;

			AppContent.Instance.UIManager
			    .Show<DRAVAVAN.Frontpage.UI.Games.AbstractGame>(m_ActiveAssetKey, this, false, m_ActiveLayerKey, m_RequiredLibraries)
				.AddProgressEventHandler(AppContent.Instance.GlobalLoader.HandleProgressUpdate)
				.AddCompleteEventHandler(HandleViewOnComplete);
		}

		protected virtual void HandleViewOnComplete(object sender, UILoaderEventArgs<DRAVAVAN.Frontpage.UI.Games.AbstractGame> e)
		{
			m_abstractGame = e.Loader.UIInstance;
            m_abstractGame.OnPlayInStart += HandleOnPlayInStart;
			m_abstractGame.OnPlayOutComplete += HandleOnPlayOutComplete;
		}

		protected void HandleOnPlayInStart(object sender, UIEventArgs e)
		{
			m_abstractGame.OnPlayInStart -= HandleOnPlayInStart;
		}
		 
		protected virtual void HandleOnPlayOutComplete(object sender, UIEventArgs e)
		{
			m_abstractGame.OnPlayOutComplete -= HandleOnPlayOutComplete;
            m_abstractGame.RemoveListeners();
			m_abstractGame = null;
		}

		public void ClearView()
		{
			if(m_abstractGame != null)
			{
				m_abstractGame.ClearSelf();
			}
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
