/*
 * Fills one lottery result row with date, prize, jackpot and next-drawing labels, plus one number
 * cell for each drawn number. Init is the only setup step. It creates the number cells from a
 * prefab and hands each one to the numbers panel: regular numbers first, then the special number,
 * then the multiplier.
 */
using DRAVAVAN.Frontpage.Data.Content;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Cells.LotteryResults 
{
	public class LotteryResultsCell : Cell
	{
		[Header("TextMeshProUGUIs:")]
		[SerializeField] private TextMeshProUGUI m_lblDate;
		[SerializeField] private TextMeshProUGUI m_lblPrize;
		[SerializeField] private TextMeshProUGUI lblJackpot;
		[SerializeField] private TextMeshProUGUI m_lblNextDrawingCopy;
		[SerializeField] private TextMeshProUGUI m_lblNextDrawing;
		[SerializeField] private TextMeshProUGUI m_lblJackpotCopy;
		[SerializeField] private TextMeshProUGUI m_lblJackpot;

		[Header("Transforms:")]
		[SerializeField] private Transform m_numbersPanel;

		[Header("RectTransforms:")]
		[SerializeField] private RectTransform m_rectTransform;

		public RectTransform RectTransform { get { return m_rectTransform; } }

		public void Init(string date, IEnumerator<string> numbers, string multiplier, string special, string prize, string jackpotLblCopy, string nextDrawing, string jackport)
		{
			m_lblDate.text = date;
			m_lblPrize.text = prize;
			lblJackpot.text = jackpotLblCopy;
			m_lblNextDrawing.text = nextDrawing;
			m_lblJackpot.text = jackport;

			// The localized captions are always set, but each is shown only when its matching
			// value is non-null and non-empty.
			m_lblNextDrawingCopy.text = AppContent.LocaleManagerInstance.GetCopy ("CP_LOTTERY_NEXT_DRAWING");
			m_lblJackpotCopy.text = AppContent.LocaleManagerInstance.GetCopy ("CP_LOTTERY_NEXT_JACKPOT");

			m_lblNextDrawingCopy.gameObject.SetActive (!string.IsNullOrEmpty(nextDrawing));
			m_lblJackpotCopy.gameObject.SetActive (!string.IsNullOrEmpty(jackport));

			// Consumes the enumerator from its current position to the end. For example, numbers
			// "4", "18", "33" with special "9" and multiplier "3" produce five cells in that
			// order: three plain, one special and one multiplier.
			while (numbers.MoveNext()) 
			{
				LotteryResultsNumberCell numberCell = Cell.Create ("LotteryResultNumber.prefab") as LotteryResultsNumberCell;
				numberCell.Init (numbers.Current, false, false);
				numberCell.SetContentPanel (m_numbersPanel);
			}
			// A null or empty special or multiplier value creates no extra cell.
			if (!string.IsNullOrEmpty (special)) 
			{
				LotteryResultsNumberCell specialCell = Cell.Create ("LotteryResultNumber.prefab") as LotteryResultsNumberCell;
				specialCell.Init (special, true, false);
				specialCell.SetContentPanel (m_numbersPanel);
			}
			if (!string.IsNullOrEmpty (multiplier)) 
			{
				LotteryResultsNumberCell positionCell = Cell.Create ("LotteryResultNumber.prefab") as LotteryResultsNumberCell;
				positionCell.Init (multiplier, false, true);
				positionCell.SetContentPanel (m_numbersPanel);
			}
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf ();
		}
	}
}
