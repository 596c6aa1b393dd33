using Altetia.UI;

namespace DRAVAVAN.Frontpage.UI
{
	/// <summary>
	/// Covers the screen from just before a bonus game loads until the game path is done; it is
	/// taken down by clearing the "GameBlocker" layer.
	/// </summary>
	[UILayer("GameBlocker")]
	public class BlockerGame : BaseFrontpageUI
	{
	}
}
