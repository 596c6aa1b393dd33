using System.Collections.Generic;
using UnityEngine;

namespace Altetia.UGUI.AssetManagement
{
	/// <summary>
	/// Sits on an atlas prefab and holds the atlas's sprites, so code can fetch one by name.
	/// </summary>
	public class SpriteAtlasLookup : MonoBehaviour
	{
		#region Variables
		[SerializeField]
		private Sprite[] m_Sprites;
		private Dictionary<string, Sprite> m_SpritesByName;
		#endregion

		#region Functions
		/// <summary>
		/// Null when the atlas has no sprite of that name.
		/// </summary>
		public Sprite GetSpriteByName(string _name)
		{
			// The lookup is built on first use, once the prefab's sprites are in place.
			if (m_SpritesByName == null)
			{
				m_SpritesByName = new Dictionary<string, Sprite>();
				if (m_Sprites != null)
				{
					for (int i = 0, icount = m_Sprites.Length; i < icount; i++)
					{
						if (m_Sprites[i] != null)
						{
							m_SpritesByName[m_Sprites[i].name] = m_Sprites[i];
						}
					}
				}
			}

			Sprite sprite;
			if (_name == null || !m_SpritesByName.TryGetValue(_name, out sprite))
			{
				Debug.LogWarning("[SpriteAtlasLookup] - No sprite named " + _name + " on " + name);
				return null;
			}

			return sprite;
		}
		#endregion
	}
}
