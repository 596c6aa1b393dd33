/*
 * Stands in as a controller of type NULL_CONTROLLER whose show, clear and cleanup methods all do
 * nothing.
 */
using System;

namespace DRAVAVAN.Frontpage.Controllers
{
    public class NullController : AbstractController
    {
        public NullController() : base() { }

        public override void SetControllerType()
        {
            m_controllerType = CONTROLLER_TYPE.NULL_CONTROLLER;
        }

        public override void Show() { }

        protected override void Show(string assetKey, string forcedLayer = null, String[] requiredAssetLibraries = null) { }

        public override void ClearSelf() { }

        protected override void ClearSelf(string layerID) { }

        protected override void CleanupController() { }
    }
}
