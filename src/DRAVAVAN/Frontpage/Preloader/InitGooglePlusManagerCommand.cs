/*
 * Completes immediately on Start without doing any setup, so it only fills its place among the
 * preloader commands.
 */
using Altetia.Command;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.UI;
using UnityEngine;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class InitGooglePlusManagerCommand : BaseCommand
	{
		public InitGooglePlusManagerCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			DispatchComplete();
		}

		protected override void DisposeSelf()
		{
		}
	}
}
