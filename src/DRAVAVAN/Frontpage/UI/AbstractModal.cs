/*
 * Base for modal-layer screens: disposing a modal calls RemoveListeners, which every subclass must
 * implement, while the animate-in hooks do nothing unless overridden.
 */
using Altetia.UI;
using UnityEngine;
using Altetia.Events;
using DRAVAVAN.Frontpage;
using Altetia.AssetManagement;

namespace DRAVAVAN.Frontpage.UI
{
	[UILayer("MODAL")]
	public abstract class AbstractModal : BaseFrontpageUI
	{
		protected AbstractModal ()
		{
		}

		virtual public void AnimateUIIn()
		{
		}

		protected virtual void AnimateUIInComplete()
		{

		}

		protected override void DisposeSelf ()
		{
			RemoveListeners();
		}

		public abstract void RemoveListeners();
	}
}
