/*
 * Converts Unity colors to and from "0x"-prefixed uppercase hex strings, in RGB and RGBA forms.
 */
using System.Globalization;
using UnityEngine;

namespace Altetia.Util 
{
	public static class ColorUtil
	{
				
		public static string ColorToHex24 (Color _color)
		{
			// Each 0..1 channel is scaled to 0..255 and rounded, so Color(1, 0.2, 0) gives
			// "0xFF3300".
			int _red = Mathf.RoundToInt(_color.r * 255f);
			int _green = Mathf.RoundToInt(_color.g * 255f);
			int _blue = Mathf.RoundToInt(_color.b * 255f);
			string _hex = "0x" + _red.ToString("X2") + _green.ToString("X2") + _blue.ToString("X2");
			
			return _hex;	
		}

		public static string ColorToHex32 (Color _color)
		{
			int _red = Mathf.RoundToInt(_color.r * 255f);
			int _green = Mathf.RoundToInt(_color.g * 255f);
			int _blue = Mathf.RoundToInt(_color.b * 255f);
			int _alpha = Mathf.RoundToInt(_color.a * 255f);
			// Alpha is appended last, giving the form 0xRRGGBBAA.
			string _hex = "0x" + _red.ToString("X2") + _green.ToString("X2") + _blue.ToString("X2") + _alpha.ToString("X2");
			
			return _hex;	
		}
		
		public static Color HexToColor24 (string _hex)
		{
			// Parsing starts at index 2 to skip the prefix; "0xFF3300" gives 255, 51 and 0, which
			// are divided back to 0..1 with alpha left at 1.
			byte _red = byte.Parse(_hex.Substring(2,2), NumberStyles.HexNumber);
			byte _green = byte.Parse(_hex.Substring(4,2), NumberStyles.HexNumber);
			byte _blue = byte.Parse(_hex.Substring(6,2), NumberStyles.HexNumber);
			
			return new Color(_red / 255f, _green / 255f, _blue / 255f);
		}

		public static Color HexToColor32 (string _hex)
		{
			byte _red = byte.Parse(_hex.Substring(2,2), NumberStyles.HexNumber);
			byte _green = byte.Parse(_hex.Substring(4,2), NumberStyles.HexNumber);
			byte _blue = byte.Parse(_hex.Substring(6,2), NumberStyles.HexNumber);
			// Needs at least ten characters, or Substring throws.
			byte _alpha = byte.Parse(_hex.Substring(8,2), NumberStyles.HexNumber);
			
			return new Color(_red / 255f, _green / 255f, _blue / 255f, _alpha / 255f);
		}	
				
		
	}
}
