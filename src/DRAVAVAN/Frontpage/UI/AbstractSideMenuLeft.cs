/*
 * Declares an abstract UI base, tagged with the "SIDE MENU LEFT" layer, whose subclasses must
 * supply their own RemoveListeners.
 */
using UnityEngine;

using Altetia.Net;
using Altetia.UGUI;
using Altetia.Data;
using Altetia.Util;
using Altetia.Events;
using Altetia.UI;
using Altetia.UGUI.Controls;

using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI
{
	/// <summary>
	/// Abstract side menu left.
	/// </summary>
	[UILayer("SIDE MENU LEFT")]
	public abstract class AbstractSideMenuLeft : BaseFrontpageUI
	{
		public abstract void RemoveListeners ();
	}
}
