/*
 * Holds one localized text entry. It opts in to no helper, so those properties stay null.
 */
namespace Altetia.Data {
	using UnityEngine;
	using Altetia.Core;

	public class LangVO : KAbstractDataVO {
		
		//CONSTANTS
		public const string DEFAULT_FONT_KEY = "Default";
		
		//PROPERTIES
		public string Key;
		public string Value;
		public string FontKey;
		public float FontScale;
	}
}
