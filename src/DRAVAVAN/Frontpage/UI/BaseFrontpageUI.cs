using Altetia.UI;

namespace DRAVAVAN.Frontpage.UI
{
	/// <summary>
	/// The base of every view, prompt, modal, HUD, loader and error in the app. AbstractUI already
	/// carries the whole screen life cycle the layers drive, so this adds nothing of its own.
	/// </summary>
	public abstract class BaseFrontpageUI : AbstractUI
	{
	}
}
