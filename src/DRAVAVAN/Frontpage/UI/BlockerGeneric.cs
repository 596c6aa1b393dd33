using UnityEngine;
using Altetia.UI;

namespace DRAVAVAN.Frontpage.UI
{
	/// <summary>
	/// The global input blocker: while it shows, its holder covers the screen so nothing below it
	/// takes a tap. It is created once at startup and kept in AppContent.GlobalBlocker.
	/// </summary>
	[UIRequiredLibrary("LibraryStartupCommonAssets")]
	[UIRequiredLibrary("LibraryCommonUIAssets")]
	[UILayer("BLOCKER")]
	public class BlockerGeneric : BaseFrontpageUI
	{
		[SerializeField]
		public GameObject Holder;


		public bool IsShowing
		{
			get { return Holder.activeSelf; }
		}


		public override void InitData (object _data)
		{
			base.InitData(_data);

			Holder.SetActive(false);
		}

		/// <summary>
		/// Show and Hide are not counted: the last call wins, so an extra Hide or Show is harmless.
		/// </summary>
		public void Show()
		{
			Holder.SetActive(true);
		}

		public void Hide()
		{
			Holder.SetActive(false);
		}
	}
}
