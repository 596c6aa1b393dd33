using System.Globalization;

namespace Altetia.Plugins.Locale
{
	/// <summary>
	/// The device's language and region codes, from the current culture. Never null: a culture
	/// that names no language or region gives "en" / "US".
	/// </summary>
	public static class LocalePlugin
	{
		#region Variables
		private const string DEFAULT_LANGUAGE_CODE = "en";
		private const string DEFAULT_REGION_CODE = "US";
		#endregion

		#region PUBLIC METHODS
		public static string GetLanguageCode()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// The invariant culture has no language; its two-letter code is "iv".
			if (string.IsNullOrEmpty(culture.Name))
			{
				return DEFAULT_LANGUAGE_CODE;
			}
			return culture.TwoLetterISOLanguageName;
		}

		public static string GetRegionCode()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			if (string.IsNullOrEmpty(culture.Name))
			{
				return DEFAULT_REGION_CODE;
			}

			try
			{
				return new RegionInfo(culture.Name).TwoLetterISORegionName;
			}
			catch (System.ArgumentException)
			{
				// A neutral culture such as "en" names no region.
				return DEFAULT_REGION_CODE;
			}
		}
		#endregion
	}
}
