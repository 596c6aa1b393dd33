/*
 * Selects among three raycaster kinds: graphic, 2D and 3D.
 */
namespace Altetia.Data.Enums
{
	public enum RayCasterTypeEnum
	{
		TYPE_GRAPHIC,
		TYPE_2D,
		TYPE_3D
	}
}
