/*
 * Names the layer that a screen class is shown on when no layer is forced.
 */
using UnityEngine;

namespace Altetia.UI
{
	[System.AttributeUsage(System.AttributeTargets.Class, 
    Inherited = true, AllowMultiple = false)]
	public class UILayerAttribute : System.Attribute
	{
		public string LayerName;

		public UILayerAttribute (string _layerName)
		{
			LayerName = _layerName;
		}		
	}

}
