/*
 * Event data for text input events; it carries no fields.
 */
namespace Altetia.Events
{
	using Altetia.Core;
	using System;
	
	public class TextInputEventArgs : EventArgs
	{
		public TextInputEventArgs() : base()
		{}
	}
}
