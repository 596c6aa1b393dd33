/*
 * Opens the daily checklist in the right side menu. Show loads its prefab with one required
 * library and passes a null layer, so the base class uses its default layer, and CloseSidePanel
 * asks the UI factory to clear this controller.
 */
using Altetia.Events;

using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;

namespace DRAVAVAN.Frontpage.Controllers.SideMenu 
{
	public class DailyChecklistController : AbstractSideMenuRightController
	{
		public DailyChecklistController() : base() { }

		public override void Show()
		{
			Show("DailyChecklistMenuRight.prefab", null, new string[] { "LibraryCommon2UIAssets" });
		}

		protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<UI.AbstractSideMenuRight> e)
		{
			base.HandleViewOnComplete(sender, e);
		}

		public void CloseSidePanel()
		{
			AppContent.UIFactory.Clear(this);
		}

		protected override void CleanupController()
		{		
			base.CleanupController();
		}
	}
}
