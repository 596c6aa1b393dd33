/*
 * Base for frontpage controllers. Each subclass sets its CONTROLLER_TYPE through
 * SetControllerType, shows a UI asset on a layer and later clears that layer. CallService can show
 * the global loader before it starts a service.
 */
using Altetia.Events;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Controllers
{
    public abstract class AbstractController
    {
        public enum CONTROLLER_TYPE
        {
            NULL_CONTROLLER,
            VIEW_CONTROLLER,
            PROMPT_CONTROLLER,
            PROMPT_UPPER_CONTROLLER,
            MODAL_CONTROLLER,
            GAME_CONTROLLER,
            ERROR_CONTROLLER,
            SIDE_MENU_LEFT_CONTROLLER,
            SIDE_MENU_RIGHT_CONTROLLER,
			WEBVIEW_CONTROLLER
        }
		
        protected bool m_bIsActive;
        protected bool canReturn;
        protected CONTROLLER_TYPE m_controllerType;
        protected string m_ActiveAssetKey;
        protected string m_ActiveLayerKey;
        protected string[] m_RequiredLibraries;

        public AbstractController()
        {
            canReturn = true;
            // This virtual call runs the override before the subclass constructor body, so
            // overrides should only assign m_controllerType and must not use subclass fields.
            SetControllerType();
        }

        public bool IsActive
        {
            get
            {
                return m_bIsActive;
            }
        }

        public bool CanReturn
        {
            get
            {
                return canReturn;
            }
        }

        /// <summary>
        /// The enum is returned as its int value; for example ERROR_CONTROLLER gives 6 and
        /// GAME_CONTROLLER gives 5.
        /// </summary>
        public int ControllerType
        {
            get
            {
                return (int)m_controllerType;
            }
        }

        public abstract void SetControllerType();
        public abstract void Show();
        protected abstract void Show(string assetKey, string forcedLayer = null, params string[] requiredAssetLibraries);

        public abstract void ClearSelf();
        protected abstract void ClearSelf(string layerID);
        protected abstract void CleanupController();

        /// <summary>
        /// The loader is shown only when _shouldShowLoader is true, and always before the service
        /// is called; ignoreCachedData is passed straight to the service.
        /// </summary>
        protected void CallService(BaseFrontpageService service, bool _shouldShowLoader = true, bool ignoreCachedData = false)
        {
            if (_shouldShowLoader)
            {
                AppContent.Instance.GlobalLoader.Show();
            }

            service.CallService( ignoreCachedData );
        }

        /// <summary>
        /// Enable and Disable are empty hooks that subclasses can override.
        /// </summary>
        public virtual void Disable()
        {
            
        }

        public virtual void Enable()
        {
            
        }
    }
}
