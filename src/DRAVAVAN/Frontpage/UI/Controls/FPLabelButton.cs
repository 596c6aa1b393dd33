/*
 * Button subclass that only adds a serialized TextMeshPro label reference.
 */
using UnityEngine;
using TMPro;


namespace DRAVAVAN.Frontpage.UI.Controls {
	public class FPLabelButton : FPButton {

		[SerializeField]
		public TextMeshProUGUI Label;

	}
}
