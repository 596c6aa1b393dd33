using System;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.UI.UserPrompt
{
	/// <summary>
	/// DRAVAVANUserPromptPanel VO.
	/// </summary>
	public class UserPromptPanelVO : KAbstractDataVO
	{
		/// <summary>
		/// The panel we were at. We switch to this when we press "Back".
		/// </summary>
		public int PreviousPanel;
		
		/// <summary>
		/// PreviousPanel defaults to 0, the root panel ID.
		/// </summary>
		public UserPromptPanelVO()
		{
		}
	}
	
	public class UserPromptPanelEventArgs : EventArgs
	{
		public int PendingPanel;

		/// <summary>
		/// The argument is a panel ID as used by LoginUserPrompt's lookup.
		/// </summary>
		public UserPromptPanelEventArgs(int _pendingPanel)
		{
			PendingPanel = _pendingPanel;
		}
	}
}
