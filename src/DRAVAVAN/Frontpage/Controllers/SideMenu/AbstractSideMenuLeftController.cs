/*
 * Base for left side menu controllers. Show records the asset, layer and libraries and loads the
 * menu through the UI manager at once. On completion it keeps the instance and listens for play-in
 * start and play-out end. When play-out ends it removes the menu's listeners and drops the
 * reference.
 */
using Altetia.AssetManagement;
using Altetia.Events;
using DRAVAVAN.Frontpage.UI;
using System;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Controllers.SideMenu
{
    public abstract class AbstractSideMenuLeftController : AbstractController
    {
        protected AbstractSideMenuLeft m_abstractSideMenu;

        public AbstractSideMenuLeftController() : base() { }

        public override void SetControllerType()
        {
            m_controllerType = CONTROLLER_TYPE.SIDE_MENU_LEFT_CONTROLLER;
        }

        protected override void Show(string assetKey, string forcedLayer = null, String[] requiredAssetLibraries = null)
        {
            m_ActiveAssetKey = assetKey;
            // With no forced layer the menu goes on the "SIDE MENU LEFT" layer.
            m_ActiveLayerKey = (forcedLayer == null) ? "SIDE MENU LEFT" : forcedLayer;
            m_RequiredLibraries = requiredAssetLibraries;
            // Progress is not sent to any loader, and the view is requested without waiting for
            // the global loader, unlike prompts.
            AppContent.Instance.UIManager.Show<AbstractSideMenuLeft>(m_ActiveAssetKey, this, false, m_ActiveLayerKey, m_RequiredLibraries).AddCompleteEventHandler(HandleViewOnComplete);
        }

        protected virtual void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractSideMenuLeft> e)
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
        /// This is not virtual, so subclasses cannot add steps here. After it runs,
        /// m_abstractSideMenu is null.
        /// </summary>
        protected void HandleOnPlayOutComplete(object sender, UIEventArgs e)
        {
            m_abstractSideMenu.OnPlayOutComplete -= HandleOnPlayOutComplete;
            m_abstractSideMenu.RemoveListeners();
            m_abstractSideMenu = null;
        }

        protected override void CleanupController()
        {

        }

        public override void ClearSelf()
        {
            ClearSelf(m_ActiveLayerKey);
        }

        protected override void ClearSelf(string layerID)
        {
            // Only the layer is cleared, and CleanupController is not called here, unlike in
            // prompt controllers.
            AppContent.Instance.UIManager.ClearLayer(layerID);
        }
    }
}
