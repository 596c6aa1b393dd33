/*
 * Loads the stored AppsFlyer conversion data from local storage into a new VO and puts it on
 * AppContent, where CheckAppsFlyerAutoLoginCommand reads its EncSSO; it completes synchronously.
 */
using Altetia.Command;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Common.AppsFlyerSDK;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class LoadLocalAppsFlyerDataCommand : BaseCommand
	{
		public LoadLocalAppsFlyerDataCommand()
		{

		}
	
		public override void Start()
		{
			CurrentState = CommandState.Running;
			StoredAppsFlyerConversionDataVO storedAppsFlyerConversionData = new StoredAppsFlyerConversionDataVO();
			storedAppsFlyerConversionData.LocalStorage.Load();
			AppContent.Instance.storedAppsFlyerConversionDataVO = storedAppsFlyerConversionData;
			DispatchComplete();
		}
	
		protected override void DisposeSelf()
		{
			
		}
	}
}
