
/// <summary>
/// Used for empty space equal to the size of a Article Cell
/// </summary>
public class NullArticleCell : IAbstractCell
{
	/// <summary>
	/// Placeholder cell that takes up one article cell's space and does nothing.
	/// </summary>
	public NullArticleCell ()
	{
	}

	public void ToggleFocusLost(){
	}
}
