/*
 * Marker component the pagination controller fetches from each dot prefab. It adds no behaviour.
 */
using Altetia.Core;

namespace DRAVAVAN.Frontpage.UI.Controls
{
	public class PaginationDot  : KMonoBehaviour
	{
		public PaginationDot()
		{
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
