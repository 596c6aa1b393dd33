/*
 * Lists three merge choices: overwrite, ignore, or raise an error.
 */
namespace Altetia.AssetManagement
{
	public enum AssetLibraryMergeEnum
	{
		OVERWRITE,
		IGNORE,
		ERROR
	}
}
