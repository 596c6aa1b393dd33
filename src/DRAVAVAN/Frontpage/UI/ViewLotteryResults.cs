/*
 * Shows lottery results inside an ad-bearing content view. InitData takes its controller from the
 * passed data, sets the header and ad parameters, and stacks a state dropdown, a lottery-name
 * panel and a results panel into the content area. The controller then fills the dropdown and the
 * results through the public methods, and the back button hands control back to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

using Altetia.UGUI.Controls;

using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.UI.Panels;
using DRAVAVAN.Frontpage.UI.Panels.Generic;
using DRAVAVAN.Frontpage.UI.Panels.LotteryResults;
using DRAVAVAN.Frontpage.UI.Panels.Horoscope;

namespace DRAVAVAN.Frontpage.UI
{
	public class ViewLotteryResults : MonetizedContentView
	{

		[SerializeField] [Header("TextMeshProUGUIs:")]
		private TextMeshProUGUI m_lblHeader;

		[SerializeField] [Header("FPButton:")]
		private FPButton m_btnBack;

		private LotteryResultsViewController m_controller;
		private DropdownPanel m_lotteryStateDropdown;
		private LotteryTypeNamePanel m_lotteryTypeNamePanel;
		private LotteryResultsPanel m_lotteryResultsPanel;

		public ViewLotteryResults()
		{
		}

		public override void InitData(object _data)
		{
			base.InitData(_data);

			// `as` gives null when the data is not a LotteryResultsViewController; the back
			// handler relies on this field.
			m_controller = _data as LotteryResultsViewController;

			// The same localized header string is used both for the ad parameters and for the
			// header label.
			string viewHeader = AppContent.LocaleManagerInstance.GetCopy("CP_LOTTERY_VIEW_HDR");
			SetViewAdParameters(AppContent.Instance.AppData.Config.AdPerLotteryTap,
								AppContent.Instance.AppData.Config.AdTypesLotteryTap,
								viewHeader);
			m_lblHeader.text = viewHeader;
			m_lotteryStateDropdown = Panel.Create("Dropdown.prefab") as DropdownPanel;
			m_lotteryTypeNamePanel = Panel.Create("LotteryResultsPanelLottoType.prefab") as LotteryTypeNamePanel;
			m_lotteryResultsPanel = Panel.Create("LotteryResultsPanel.prefab") as LotteryResultsPanel;
			// Both scrolling panels share the view's main scroll rect and are added to the content
			// panel in this order, followed by the claim-reward panel.
			m_lotteryResultsPanel.Init(m_uiMainScrollRect);
			m_lotteryTypeNamePanel.Init(m_uiMainScrollRect);

			AddToContentPanel(m_lotteryStateDropdown);
			AddToContentPanel(m_lotteryTypeNamePanel);
			AddToContentPanel(m_lotteryResultsPanel);
			AddClaimRewardPanel();
			SetTrackingClaimRewardID("lottery");
		}

		/// <summary>
		/// Listeners come off before the controller is told, so a second tap during the transition
		/// does not reach it again.
		/// </summary>
		private void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			RemoveListeners();
			m_controller.RegisterBackBtnOnClicked();
		}

		public void AddChooseLotteryStatePanel( string currentSelection, Action handlerDropdownOnClicked )
		{
			m_lotteryStateDropdown.Init(currentSelection, handlerDropdownOnClicked);
		}

		/// <summary>
		/// Both panels are cleared and then get one entry per lottery in the same pass, so the nth
		/// name lines up with the nth result. Draw dates are Unix times cast to int, then formatted
		/// as weekday, month name, two-digit day and year. An empty iterator leaves both panels
		/// empty but still rebuilds their scrollers.
		/// </summary>
		public void AddLotteyResultsPanel(IEnumerator<LotteryDataVO> lotteryIterator)
		{
			m_lotteryResultsPanel.ClearPreviousLotteryResults();
			m_lotteryTypeNamePanel.ClearPreviousLotteryResults();
			while (lotteryIterator.MoveNext() == true)
			{
				m_lotteryTypeNamePanel.AddLotteryResult(lotteryIterator.Current.Name);
				m_lotteryResultsPanel.AddLotteryResult( 
										AppContent.Instance.ConvertUnixTimeToDateTime((int)lotteryIterator.Current.LastDraw.Date).ToString("dddd, MMMM dd, yyyy"),
										lotteryIterator.Current.LastDraw.Numbers.Numbers.GetEnumerator(),
										lotteryIterator.Current.LastDraw.Numbers.Multiplier,
										lotteryIterator.Current.LastDraw.Numbers.Special,
										lotteryIterator.Current.LastDraw.Prize,
										AppContent.LocaleManagerInstance.GetCopy("CP_LOTTO_JACKPOT"),
										AppContent.Instance.ConvertUnixTimeToDateTime((int)lotteryIterator.Current.NextDraw.Date).ToString("dddd, MMMM dd, yyyy"),
										lotteryIterator.Current.NextDraw.Prize
										);
			}
			// Scrollers are built only after all entries have been added.
			m_lotteryResultsPanel.BuildScroller();
			m_lotteryTypeNamePanel.BuildScroller();
		}

		public void RefreshDropdownSelection (string dropdownSelection)
		{
			m_lotteryStateDropdown.CurrentSelection = dropdownSelection;
		}

		public override void RemoveListeners()
		{
			m_btnBack.OnClick -= HandleBackBtnOnClick;
		}

		public override void AddListeners()
		{
			m_btnBack.OnClick += HandleBackBtnOnClick;
		}

		/// <summary>
		/// Detaches the back button and drops the controller before the base teardown runs.
		/// </summary>
		protected override void DisposeSelf()
		{
			RemoveListeners();
			m_controller = null;
			base.DisposeSelf();
		}

	}
}
