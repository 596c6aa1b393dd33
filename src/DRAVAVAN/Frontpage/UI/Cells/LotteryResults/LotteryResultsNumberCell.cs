/*
 * Draws one lottery number as a colored cell. Init sets the text and picks the background and
 * label colors from serialized values, and shows the border only on plain numbers.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Cells.LotteryResults 
{
	public class LotteryResultsNumberCell : Cell
	{
		[Header("TextMeshProUGUIs:")]
		[SerializeField] private TextMeshProUGUI m_lblLottoName;

		[Header("Images:")]
		[SerializeField] private Image m_uiCellBg;

		[Header("GameObjects:")]
		[SerializeField] private GameObject m_goBorder;

		[Header("Colors:")]
		[SerializeField] private Color m_colorSpecialBG;
		[SerializeField] private Color m_colorMultiplierBG;
		[SerializeField] private Color m_colorNormalBG;
		[SerializeField] private Color m_colorSpecialLbl;
		[SerializeField] private Color m_colorMultiplierLbl;
		[SerializeField] private Color m_colorNormalLbl;

		/// <summary>
		/// isSpecial is checked first, so passing true for both flags styles the cell as special.
		/// With both flags false, the normal colors are used, and this is the only case that
		/// switches the border on.
		/// </summary>
		public void Init(string number, bool isSpecial = false, bool isMultiplier = false)
		{
			m_lblLottoName.text = number;
			if (isSpecial) 
			{
				m_uiCellBg.color = m_colorSpecialBG;
				m_lblLottoName.color = m_colorSpecialLbl;
				m_goBorder.SetActive (false);
			} 
			else if (isMultiplier) 
			{
				m_uiCellBg.color = m_colorMultiplierBG;
				m_lblLottoName.color = m_colorMultiplierLbl;
				m_goBorder.SetActive (false);
			} 
			else 
			{
				m_uiCellBg.color = m_colorNormalBG;
				m_lblLottoName.color = m_colorNormalLbl;
				m_goBorder.SetActive (true);
			}
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf ();
		}
	}
}
