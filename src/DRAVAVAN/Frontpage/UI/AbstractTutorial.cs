/*
 * Abstract base for tutorial views, bound to the TUTORIAL UI layer; it adds no members.
 */
using Altetia.UI;

using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.UI.Controls;

namespace DRAVAVAN.Frontpage.UI
{
	[UILayer("TUTORIAL")]
	abstract public class AbstractTutorial : BaseFrontpageUI 
	{
		protected AbstractTutorial() : base() {}
	}
}
