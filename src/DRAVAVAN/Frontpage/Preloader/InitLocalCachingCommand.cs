/*
 * Sets up the shared local cache from the config values and completes synchronously.
 */
using System;
using Altetia.Command;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using Altetia.Cache;
using Altetia.Net;
using Altetia.AssetManagement;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class InitLocalCachingCommand : BaseCommand
	{
		public InitLocalCachingCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			// The keep-alive setting is read as days, so 7 becomes a seven-day TimeSpan; the byte
			// limit is passed through unchanged.
			LocalCacheManager.Instance.Init(TimeSpan.FromDays(AppContent.Instance.AppData.Config.LocalCachingKeepAliveDays), AppContent.Instance.AppData.Config.LocalCachingMaxBytes);
			DispatchComplete();
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
