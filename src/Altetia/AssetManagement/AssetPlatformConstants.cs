/*
 * Holds one string constant per platform name. Every value is spelled exactly like its constant's
 * identifier, so a value can be matched back to its constant by name.
 */
using System;

namespace Altetia.AssetManagement
{
	public static class AssetPlatformConstants
	{
		/// <summary>
		/// This is the only mixed-case value, and string equality in C# is case sensitive by
		/// default, so "IOS" will not match it.
		/// </summary>
		public const String iOS = "iOS";
		public const String ANDROID = "ANDROID";
		public const String WEBGL = "WEBGL";
		public const String DESKTOP = "DESKTOP";
		public const String WEB_PLAYER = "WEB_PLAYER";
		public const String BLACKBERRY_10 = "BLACKBERRY_10";
		public const String WINDOWS_PHONE_8 = "WINDOWS_PHONE_8";
		public const String WINDOWS_STORE = "WINDOWS_STORE";
		public const String NOT_IMPLEMENTED = "NOT_IMPLEMENTED";
	}
}
