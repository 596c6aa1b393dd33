/*
 * Event data carrying the AudioElement that an audio event refers to.
 */
namespace Altetia.Events
{
	using Altetia.Audio;
	using Altetia.Core;
	using System;
	using UnityEngine;
	
	public class AudioElementEventArgs : EventArgs
	{
		// PROPERTIES
		public AudioElement Element;
		
		// CONSTRUCTORS
		public AudioElementEventArgs( AudioElement _element ) : base()
		{
			Element = _element;
		}
	}
}
