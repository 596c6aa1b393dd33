/*
 * String formatting for numbers, durations in seconds and byte sizes.
 */
using UnityEngine;

namespace Altetia.Util
{
	public static class FormatUtil
	{

		public static string FormatWithCommas<T>(T _value)
		{
			string _valueToFormat = _value.ToString();
			
			int _inputCount = _valueToFormat.Length;			
			// For "1234567", seven characters give two commas: inserting at 4 and then at 1 yields
			// "1,234,567"; going right to left keeps the earlier positions valid.
			int _commaInsertTotal = (_inputCount - 1) / 3;
			
			for (int i = 1; i <= _commaInsertTotal; i++)
			{
				_valueToFormat = _valueToFormat.Insert(_inputCount - (i * 3), ",");
			}
						
			return _valueToFormat;
		}

		public static string FormatTimeHHMMSSFromSeconds(float _seconds)
		{
			// 3725 seconds gives 1 h, 2 min and 5 s, printed "01:02:05"; fields below 10 get a
			// leading zero, and hours above 99 keep all their digits.
			int hours = Mathf.FloorToInt(_seconds/3600f);
			int mins = Mathf.FloorToInt( ( _seconds - hours*3600 )/ 60f ); 
			int secs = Mathf.FloorToInt( _seconds - hours*3600 - mins*60 ); 

			string t = string.Empty;
			t += ((hours<10)?"0"+hours:hours.ToString())+":";
			t += ((mins<10)?"0"+mins:mins.ToString())+":";
			t += ((secs<10)?"0"+secs:secs.ToString()); 
			
			return t;
		}

		public static string BytesToMegabytes (float _bytes)
		{
			// Rounds to two decimals, so 1572864 bytes gives "1.5".
			return (Mathf.Round(_bytes / (1024f * 1024f) * 100) / 100f).ToString();
		}
	}
}
