/*
 * Helpers for asset handling: casting, instantiating a prefab to get a component, stripping scale
 * and clone markers from names, and naming the running platform with asset platform strings.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Altetia.Util
{
	public static class AssetUtil
	{
		#region Variables
		/// <summary>
		/// Matches "1X", "2X", "4X" and Unity's "(Clone)" suffix anywhere in a name.
		/// </summary>
		private static readonly Regex sz_AssetNameStripper = new Regex("(1X|2X|4X|\\(Clone\\))");
		#endregion

		public static T ConvertObjToType<T>(object _obj) where T : UnityEngine.Object
		{
			// Plain cast; an object of another type throws InvalidCastException.
			return (T)_obj;
		}
		
		public static T ExtractComponent<T>(UnityEngine.Object _obj) where T : Component
		{
			// A new copy is instantiated on each call; _obj must be a GameObject for the cast to
			// succeed.
			GameObject system = (GameObject)GameObject.Instantiate(_obj);
			return system.GetComponent<T>();
		}
		
		public static string StripAssetName (string _assetName)
		{
			// Example: "Button2X(Clone)" becomes "Button".
			return sz_AssetNameStripper.Replace(_assetName, string.Empty);
		}	
		
		public static List<string> AssetPlatformConstantsToList ()
		{
			// Lists every string RuntimePlatformToAssetPlatform can return except
			// "NOT_IMPLEMENTED".
			List<string> constants = new List<string>();
			constants.Add("ANDROID");
			constants.Add("BLACKBERRY_10");
			constants.Add("DESKTOP");			 		
			constants.Add("iOS");
			constants.Add("WEB_PLAYER");
			constants.Add("WEBGL");
			constants.Add("WINDOWS_PHONE_8");
			constants.Add("WINDOWS_STORE");
			return constants;
		}
		
		public static string RuntimePlatformToAssetPlatform ()
		{
			switch (Application.platform)
			{
			case RuntimePlatform.Android:			
				return "ANDROID";				
			case RuntimePlatform.BlackBerryPlayer:					
				return "BLACKBERRY_10";
			case RuntimePlatform.IPhonePlayer:
				return "iOS";				
			case RuntimePlatform.OSXPlayer:			
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.OSXDashboardPlayer:			
			case RuntimePlatform.LinuxPlayer:
				return "DESKTOP";				
			// Editor runs are reported as "ANDROID".
			case RuntimePlatform.OSXEditor:			
			case RuntimePlatform.WindowsEditor:
				return "ANDROID";				
			case RuntimePlatform.OSXWebPlayer:			
			case RuntimePlatform.WindowsWebPlayer:			
				return "WEB_PLAYER";
			case RuntimePlatform.WebGLPlayer:
				return "WEBGL";
			case RuntimePlatform.WP8Player:
				return "WINDOWS_PHONE_8";
			case RuntimePlatform.MetroPlayerARM:			
			case RuntimePlatform.MetroPlayerX64:			
			case RuntimePlatform.MetroPlayerX86:			
				return "WINDOWS_STORE";
			default:				
				// Platforms not listed above get "NOT_IMPLEMENTED", which is not in the constants
				// list.
				return "NOT_IMPLEMENTED";
			}
		}

	}
}
