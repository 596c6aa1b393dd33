/*
 * Base controller for tutorial views. Show records the asset, layer and libraries and first brings
 * up the global loader. Only after the loader reports it is shown does the UI manager load the
 * view, with load progress fed to the loader. When the view finishes playing out, the controller
 * asks the UI factory to clear it, and ClearSelf runs CleanupController before clearing the layer.
 */
using System;

using Altetia.AssetManagement;
using Altetia.Events;

using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;

namespace DRAVAVAN.Frontpage.Controllers.Tutorials 
{
	public class AbstractTutorialController : AbstractController
	{
		protected AbstractTutorial abstractTutorial;

		public AbstractTutorialController() : base() { }

		public override void SetControllerType()
		{
			m_controllerType = CONTROLLER_TYPE.PROMPT_CONTROLLER;
		}

		public override void Show()
		{
		}

		protected override void Show(string assetKey, string forcedLayer = null, string[] requiredAssetLibraries = null){
			UnityEngine.Debug.Log("ASSET: " + assetKey);
			m_ActiveAssetKey = assetKey;
			// Defaults to the "PROMPT" layer when no layer is forced.
			m_ActiveLayerKey = forcedLayer == null ? "PROMPT" : forcedLayer;
			m_RequiredLibraries = requiredAssetLibraries;

			// Subscribed before Show so the handler is in place even if the loader raises the
			// event during Show.
			AppContent.Instance.GlobalLoader.OnLoaderShown += HandleOnLoaderShown;
			AppContent.Instance.GlobalLoader.Show();
		}

		private void HandleOnLoaderShown(object sender, EventArgs e)
		{
			// Unsubscribes at once so later loader shows do not load the view again.
			AppContent.Instance.GlobalLoader.OnLoaderShown -= HandleOnLoaderShown;

			AppContent.Instance.UIManager.Show<AbstractTutorial>(m_ActiveAssetKey, this, false, m_ActiveLayerKey, m_RequiredLibraries)
					.AddProgressEventHandler(AppContent.Instance.GlobalLoader.HandleProgressUpdate)
					.AddCompleteEventHandler(HandleViewOnComplete);
		}

		protected virtual void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractTutorial> e)
		{
			abstractTutorial = e.Loader.UIInstance;
			abstractTutorial.OnPlayInStart += HandleOnPlayInStart;
			abstractTutorial.OnPlayOutComplete += HandleOnPlayOutComplete;
		}

		protected void HandleOnPlayInStart(object sender, UIEventArgs e)
		{
			abstractTutorial.OnPlayInStart -= HandleOnPlayInStart;
		}

		protected virtual void HandleOnPlayOutComplete(object sender, UIEventArgs e)
		{
			abstractTutorial.OnPlayOutComplete -= HandleOnPlayOutComplete;

			abstractTutorial = null;
			AppContent.UIFactory.Clear(this);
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
