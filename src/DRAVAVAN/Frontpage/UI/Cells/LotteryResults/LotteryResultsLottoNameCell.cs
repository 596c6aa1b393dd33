/*
 * Displays a lottery's name in a single label and exposes the serialized RectTransform through a
 * read-only property.
 */
using TMPro;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Cells.LotteryResults 
{
	public class LotteryResultsLottoNameCell : Cell
	{
		[Header("TextMeshProUGUIs:")]
		[SerializeField] private TextMeshProUGUI m_lblLottoName;

		[Header("RectTransformis:")]
		[SerializeField] private RectTransform m_rectTransform;

		public RectTransform RectTransform { get { return m_rectTransform; } }

		public void Init(string lottoName)
		{
			m_lblLottoName.text = lottoName;
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf ();
		}
	}
}
