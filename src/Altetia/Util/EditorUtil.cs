/*
 * ClearLog has an empty body, so calling it does nothing.
 */
namespace Altetia.Util
{
	public static class EditorUtil
	{
		public static void ClearLog()
		{
		}
	}
}
