/*
 * Restores the locally saved user data and cached server data onto AppContent and completes
 * synchronously.
 */
using Altetia.Command;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class LoadLocalUserDataCommand : BaseCommand
	{
		public LoadLocalUserDataCommand()
		{

		}
	
		public override void Start()
		{
			CurrentState = CommandState.Running;

			AppContent.Instance.UserData = new UserDataVO();
			AppContent.Instance.UserData.LocalStorage.Load();
			// Master audio is muted whenever the saved SFX setting is off, so IsSFXOn false gives
			// IsMasterMuted true.
			AppContent.Instance.AudioManager.IsMasterMuted = !AppContent.Instance.UserData.IsSFXOn;

			// Load CachedServerData.
			AppContent.Instance.CachedServerData = new CachedServerDataVO();
			AppContent.Instance.CachedServerData.LocalStorage.Load();
			DispatchComplete();
		}
	
		protected override void DisposeSelf()
		{
			
		}
	}
}
