namespace Altetia.Util
{
	/// <summary>
	/// Paths in the framework are joined with '/' whatever the platform's own separator, so
	/// file access converts them first.
	/// </summary>
	public static class PathUtil
	{
		public static string ConvertToCrossPlatformPath(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return path;
			}

			return path.Replace('\\', '/');
		}
	}
}
