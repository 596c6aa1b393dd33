/*
 * Error controller that shows the generic error prefab on the layer given at construction, loads
 * two asset libraries for it, and asks the UI factory to clear this controller once the view's
 * play-out finishes.
 */
using Altetia.AssetManagement;
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI;

namespace DRAVAVAN.Frontpage.Controllers.Errors
{
	public class GenericErrorController : AbstractErrorController
	{
		public GenericErrorDataVO DataVO;
        private string m_UILayer;

		public GenericErrorController(GenericErrorDataVO vo, string uiLayer) : base()
		{
			DataVO = vo;
            m_UILayer = uiLayer;
		}

        public override void Show()
        {
            Show("GenericError.prefab", m_UILayer, new string[] {"LibraryStartupCommonAssets", "LibraryGenericModalUIAssets"});
        }

		protected override void HandleOnPlayOutComplete(object sender, UIEventArgs e)
		{
			base.HandleOnPlayOutComplete(sender, e);		
            AppContent.UIFactory.Clear(this);
		}
	}
}
