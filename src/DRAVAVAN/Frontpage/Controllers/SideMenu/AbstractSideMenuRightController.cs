/*
 * Base controller for panels shown in the right side menu. Show records the asset, layer and
 * libraries, then asks the UI manager to load the view. Once the view loads, the controller keeps
 * it and subscribes to its play-in and play-out events, and ClearSelf later clears the recorded
 * layer. The parameterless Show does nothing, so subclasses call the protected overload with their
 * own prefab.
 */
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Controllers.SideMenu 
{
	public class AbstractSideMenuRightController : AbstractController
	{
		protected UI.AbstractSideMenuRight m_abstractSideMenu;
		
		public AbstractSideMenuRightController() : base() { }

		public override void SetControllerType()
		{
			m_controllerType = CONTROLLER_TYPE.SIDE_MENU_RIGHT_CONTROLLER;
		}

		public override void Show()
		{
		}

		protected override void Show(string assetKey, string forcedLayer = null, string[] requiredAssetLibraries = null)
		{
			m_ActiveAssetKey = assetKey;
			// A null forcedLayer falls back to the "SIDE MENU RIGHT" layer.
			m_ActiveLayerKey = forcedLayer == null ? "SIDE MENU RIGHT" : forcedLayer;
			m_RequiredLibraries = requiredAssetLibraries;

			AppContent.Instance.UIManager.Show<UI.AbstractSideMenuRight>(m_ActiveAssetKey, this, false, m_ActiveLayerKey, m_RequiredLibraries)
				.AddCompleteEventHandler(HandleViewOnComplete);
		}

		protected virtual void HandleViewOnComplete(object sender, UILoaderEventArgs<UI.AbstractSideMenuRight> e)
		{
			m_abstractSideMenu = e.Loader.UIInstance;
			m_abstractSideMenu.OnPlayInStart += HandleOnPlayInStart;
			m_abstractSideMenu.OnPlayOutComplete += HandleOnPlayOutComplete;
		}

		protected void HandleOnPlayInStart(object sender, UIEventArgs e)
		{
			m_abstractSideMenu.OnPlayInStart -= HandleOnPlayInStart;
		}

		/// <summary>
		/// Runs once: after the view plays out, this handler removes itself, removes the view's
		/// listeners and drops the reference to the view.
		/// </summary>
		protected void HandleOnPlayOutComplete(object sender, UIEventArgs e)
		{
			m_abstractSideMenu.OnPlayOutComplete -= HandleOnPlayOutComplete;
			m_abstractSideMenu.RemoveListeners();
			m_abstractSideMenu = null;
		}

		public override void ClearSelf()
		{
			ClearSelf(m_ActiveLayerKey);
		}

		protected override void ClearSelf(string layerID)
		{
			AppContent.Instance.UIManager.ClearLayer(layerID);
		}

		protected override void CleanupController()
		{
		}
	}
}
