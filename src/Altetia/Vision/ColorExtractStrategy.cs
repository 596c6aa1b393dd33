/*
 * Names three color extraction strategies. Average is value 0, the default.
 */
namespace Altetia.Vision
{
	public enum ColorExtractStrategy
	{
		Average,
		Mode,
		Center
	}
}
