/*
 * Names one asset library that must be loaded before a screen class is created; several may be
 * stacked.
 */
using UnityEngine;

namespace Altetia.UI
{
	[System.AttributeUsage(System.AttributeTargets.Class, 
	    Inherited = true, AllowMultiple = true)]
	public class UIRequiredLibraryAttribute : System.Attribute
	{
		public string LibraryKey;
		
		public UIRequiredLibraryAttribute (string _libraryKey)
		{
			this.LibraryKey = _libraryKey;
		}
	}
}
