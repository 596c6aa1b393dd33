/*
 * Names the nine corner, edge-middle and centre anchors, plus four single-edge ONLY_ anchors.
 */
namespace Altetia.Data.Enums
{
	public enum AnchorHelperEnum
	{
		BOTTOM_LEFT,
		BOTTOM_MIDDLE,
		BOTTOM_RIGHT,
		MIDDLE_LEFT,
		MIDDLE_MIDDLE,
		MIDDLE_RIGHT,
		TOP_LEFT,
		TOP_MIDDLE,
		TOP_RIGHT,
		ONLY_TOP,
		ONLY_BOTTOM,
		ONLY_LEFT,
		ONLY_RIGHT
	}
}
