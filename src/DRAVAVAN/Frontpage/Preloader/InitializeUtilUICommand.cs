/*
 * Creates the global blocker and loading spinner UI and stores them on AppContent. Both prefabs
 * are requested together and may finish in either order. Each completion handler stores its
 * instance and calls CheckGlobalUIComplete, which completes the command only once both are set.
 */
using Altetia.Command;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.UI;
using UnityEngine;
using Altetia.Events;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class InitializeUtilUICommand : BaseCommand
	{
		public InitializeUtilUICommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			// Create global blocker.
			AppContent.Instance.UIManager.Show<BlockerGeneric>("BlockerGeneric.prefab", null, false).AddCompleteEventHandler(HandleGlobalBlockerCreated);
			AppContent.Instance.UIManager.Show<LoaderGeneric>("LoaderSpinner.prefab", null, false).AddCompleteEventHandler(HandleGlobalLoaderCreated);
		}

		private void HandleGlobalBlockerCreated(object _sender, UILoaderEventArgs<BlockerGeneric> _args)
		{
			AppContent.Instance.GlobalBlocker = _args.Loader.UIInstance;
			CheckGlobalUIComplete();
		}

		private void HandleGlobalLoaderCreated(object _sender, UILoaderEventArgs<LoaderGeneric> _args)
		{
			AppContent.Instance.GlobalLoader = _args.Loader.UIInstance;
			CheckGlobalUIComplete();
		}

		private void CheckGlobalUIComplete()
		{
			// When neither instance was set beforehand, the first handler to run finds the other
			// still null and returns, and the second handler completes the command.
			if (AppContent.Instance.GlobalBlocker != null && AppContent.Instance.GlobalLoader != null)
			{
				DispatchComplete();
			}
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
