/*
 * Initializes the Facebook SDK when needed and records an app activation. If the SDK is already
 * initialized, it activates and completes at once. Otherwise completion waits for the Init
 * callback, which completes whether or not the SDK ended up initialized and skips activation when
 * it did not.
 */
using Altetia.Command;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.UI;
using UnityEngine;
using Facebook.Unity;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class InitFacebookManagerCommand : BaseCommand
	{
		public InitFacebookManagerCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;

			if (!FB.IsInitialized)
			{
				FPLogger.Log("InitFacebookManagerCommand Initializing Facebook SDK", "#0080ff");
				FB.Init(InitCallback, null);
			}
			else
			{
				FPLogger.Log("InitFacebookManagerCommand Facebook SDK already init calling ActivateApp", "#0080ff");
				FB.ActivateApp();
				DispatchComplete();
				return;
			}
		}

		private void InitCallback()
		{
			if (FB.IsInitialized)
			{
				// Signal an app activation App Event
				FB.ActivateApp();
			}
			else
			{
				FPLogger.Log("Failed to Initialize the Facebook SDK", "#0080ff");
			}

			FPLogger.Log("Initializing Facebook SDK complete", "#0080ff");
			DispatchComplete();
		}

		protected override void DisposeSelf()
		{
		}
	}
}
