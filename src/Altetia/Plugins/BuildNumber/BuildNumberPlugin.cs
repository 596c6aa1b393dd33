using System;
using System.Reflection;

namespace Altetia.Plugins.BuildNumber
{
	/// <summary>
	/// The app's build number, and the comparison of dotted build numbers such as "2.10.1".
	/// </summary>
	public static class BuildNumberPlugin
	{
		#region PUBLIC METHODS
		/// <summary>
		/// The version the app was built with, from its assembly: the informational version
		/// without any "+source" suffix, else the assembly version.
		/// </summary>
		public static string GetBuildNumber()
		{
			Assembly assembly = typeof(BuildNumberPlugin).Assembly;

			AssemblyInformationalVersionAttribute informational = (AssemblyInformationalVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyInformationalVersionAttribute));
			if (informational != null && !string.IsNullOrEmpty(informational.InformationalVersion))
			{
				string version = informational.InformationalVersion;
				int suffixStart = version.IndexOf('+');
				return suffixStart >= 0 ? version.Substring(0, suffixStart) : version;
			}

			return assembly.GetName().Version.ToString();
		}

		/// <summary>
		/// -1 when a is older than b, 1 when newer, 0 when the same. Parts are compared one by one
		/// as numbers, so "1.10" is newer than "1.9"; a missing part counts as 0, so "1.0" equals
		/// "1". A part that is not a number is compared as text.
		/// </summary>
		public static int CompareBuildNumbers(string _a, string _b)
		{
			string[] partsA = (_a ?? string.Empty).Trim().Split('.');
			string[] partsB = (_b ?? string.Empty).Trim().Split('.');

			for (int i = 0, icount = Math.Max(partsA.Length, partsB.Length); i < icount; i++)
			{
				string partA = i < partsA.Length ? partsA[i].Trim() : string.Empty;
				string partB = i < partsB.Length ? partsB[i].Trim() : string.Empty;

				int result = ComparePart(partA, partB);
				if (result != 0)
				{
					return result;
				}
			}

			return 0;
		}
		#endregion

		#region PRIVATE METHODS
		private static int ComparePart(string _a, string _b)
		{
			long numberA;
			long numberB;
			bool isNumberA = long.TryParse(_a.Length == 0 ? "0" : _a, out numberA);
			bool isNumberB = long.TryParse(_b.Length == 0 ? "0" : _b, out numberB);

			int result = (isNumberA && isNumberB) ? numberA.CompareTo(numberB) : string.CompareOrdinal(_a, _b);
			return Math.Sign(result);
		}
		#endregion
	}
}
