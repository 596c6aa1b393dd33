/*
 * Creates the Outbrain SDK with its enabled flag from the API config and stores it on AppContent.
 * It then initializes the SDK with the partner key and a false flag, and completes synchronously
 * without waiting for any SDK callback.
 */
using Altetia.Command;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.UI;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class InitOutbrainCommand : BaseCommand
	{
		public InitOutbrainCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			AppContent.Instance.OutbrainSDK = new Outbrain.OutbrainSDK(AppContent.Instance.AppData.Api.IsOutbrainEnabled);
			AppContent.Instance.OutbrainSDK.Init(AppContent.Instance.AppData.Api.OutbrainPartnerKey, false);
			DispatchComplete();
		}
	}
}
