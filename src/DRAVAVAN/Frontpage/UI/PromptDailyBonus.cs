/*
 * Shows the daily bonus prompt for a DailyBonusPromptController: InitData writes the localized
 * labels, fills one cell per configured daily reward with a staggered reveal delay, and then
 * starts a token roll-up. The roll-up is a DOTween tween tagged with an id taken from the
 * controller; it counts the displayed amount from 0 up to the bonus and, on completion, plays a
 * sound and writes the final value. The claim button unhooks itself and calls the controller, and
 * DisposeSelf kills the tween, notifies the controller and drops it.
 */
using UnityEngine;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells.DailyBonus;
using DRAVAVAN.Frontpage.Data;
using System.Collections.Generic;
using System.Globalization;
using DRAVAVAN.Frontpage.UI.Controls;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Controllers.Prompts;
using DG.Tweening;

namespace DRAVAVAN.Frontpage.UI
{
	public class PromptDailyBonus : AbstractPrompt
	{
		// - - - - - - - - - - - - - - - - - - - - - - - -
		// INCLUDE COMPONENTS
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region INCLUDE COMPONENTS

		#region TEXTMESHPROUGUI
		[SerializeField, Header("TextMeshProUGUIs:")] 
		private TMPro.TextMeshProUGUI m_lblHeader;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblDaysReturned;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTokens;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTokenAmount;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblCollectTokenBonusBtn;
		#endregion

		#region BUTTONS
		[SerializeField, Header("FPButtons:")] 
		private FPButton m_btnCollectTokenBonus;
		#endregion

		#region DAILYBONUSCELLS
		/// <summary>
		/// Cells are paired in order with the configured reward list; InitData handles lists of
		/// different lengths.
		/// </summary>
		[SerializeField, Header("DailyBonusCell:")] 
		private List<DailyBonusCell> m_lstDailyBonusCells;

		#endregion
		#endregion 

		// - - - - - - - - - - - - - - - - - - - - - - - -
		// PUBLIC METHODS
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region PUBLIC FUNCTIONS
		DailyBonusPromptController m_controller;
		public override void InitData (object _data)
		{
			base.InitData (_data);

			// Any data object of another type leaves m_controller null, and the lines below then
			// throw.
			m_controller = _data as DailyBonusPromptController;

			//set the translatable copy
			m_lblHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_DAILY_BONUS_PROMPT_HDR");
			m_lblTokens.text = AppContent.LocaleManagerInstance.GetCopy("CP_DAILY_BONUS_PROMPT_TOKEN_VALUE");
			m_lblCollectTokenBonusBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_DAILY_BONUS_PROMPT_REWARD_BUTTON");

			Dictionary<string, string> stringReplacement = new Dictionary<string, string>();
			// ReplaceVariables substitutes CV_CONSECUTIVE_DAYS into the days-returned copy.
			stringReplacement.Add("CV_CONSECUTIVE_DAYS", m_controller.GetConsecutiveDays.ToString());

			m_lblDaysReturned.text = AppContent.LocaleManagerInstance.ReplaceVariables(AppContent.LocaleManagerInstance.GetCopy("CP_DAILY_BONUS_PROMPT_DAYS_RETURNED"), stringReplacement);

			//Setup the days cells 
			IEnumerator<int> consecutiveDaysEnum = AppContent.Instance.AppData.Config.DailyBonusRewards.GetEnumerator();
			IEnumerator<DailyBonusCell> dailyBonusCellsEnum = m_lstDailyBonusCells.GetEnumerator();
			int i=0;
			float dailyBonusDelay = 0;
			// Walks the cells and the configured rewards together: when there are more cells than
			// rewards, the extra cells are never initialized, and rewards beyond the last cell are
			// ignored.
			while (dailyBonusCellsEnum.MoveNext())
			{
				if (consecutiveDaysEnum.MoveNext())
				{
					i++;

					// Cells 1 to 6 show their day number and cell 7 onward shows the max-days
					// copy; a cell counts as reached when its index is at most the consecutive day
					// count, so with 3 days cells 1 to 3 are marked.
					dailyBonusCellsEnum.Current.Init(consecutiveDaysEnum.Current.ToString("N0", System.Globalization.CultureInfo.InvariantCulture), (i<7)?i.ToString():AppContent.LocaleManagerInstance.GetCopy("CP_DAILY_BONUS_PROMPT_DAYS_MAX"), (i<= m_controller.GetConsecutiveDays), dailyBonusDelay);
					// Each cell starts 0.5 s after the previous one: 0, 0.5, 1.0 and so on.
					dailyBonusDelay = dailyBonusDelay + 0.5f;
				}
			}
			// The roll-up waits a third of the total stagger: 7 cells leave the delay at 3.5,
			// giving 3.5 / 3 ≈ 1.17 s.
			RollUpTokenAward(dailyBonusDelay /3);
		}

		#endregion

		// - - - - - - - - - - - - - - - - - - - - - - - -
		// PRIVATE METHODS
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region PRIVATE FUNCTIONS
		uint rollupTokenAwardId;
		private void RollUpTokenAward(float delay)
		{
			// The id is the controller's hash code cast to uint, so negative hash codes wrap
			// around; DisposeSelf kills the tween by this id.
			rollupTokenAwardId = (uint)m_controller.GetHashCode();
			Dictionary<string, string> replacementText = new Dictionary<string, string>();
			int tokenAmount = 0;

			replacementText.Clear ();
			replacementText.Add ("CV_TOKEN_AMT", tokenAmount.ToString ("N0", CultureInfo.InvariantCulture)); 
			// The label shows 0 during the delay, before the tween starts.
			m_lblTokenAmount.text = AppContent.LocaleManagerInstance.ReplaceVariables (AppContent.LocaleManagerInstance.GetCopy ("CP_DAILY_BONUS_PROMPT_TOKEN_AMOUNT"), replacementText);

			// Tweens the local tokenAmount from 0 to GetBonusAmount over 1 second after the delay
			// and rewrites the label on every update; the closures keep tokenAmount and
			// replacementText alive for the tween's lifetime.
			DOTween.To(()=> tokenAmount, x=> tokenAmount = x, m_controller.GetBonusAmount, 1).SetId(rollupTokenAwardId).SetDelay(delay).OnUpdate(delegate
			{	
				// The guard stops updates from writing to the labels of a disposed prompt.
				if(IsDisposed) return;
				replacementText.Clear ();
				replacementText.Add ("CV_TOKEN_AMT", tokenAmount.ToString ("N0", CultureInfo.InvariantCulture));
				m_lblTokenAmount.text = AppContent.LocaleManagerInstance.ReplaceVariables (AppContent.LocaleManagerInstance.GetCopy ("CP_DAILY_BONUS_PROMPT_TOKEN_AMOUNT"), replacementText);
			}).OnComplete(RollUpTokenAwardOnComplete);
		}
		/// <summary>
		/// Writes GetBonusAmount itself rather than tokenAmount, so the label ends on the exact
		/// bonus.
		/// </summary>
		private void RollUpTokenAwardOnComplete()
		{
			if(IsDisposed) return;

            AppContent.Instance.AudioManager.Play("happyRobotPing.wav", -1, 0, 0.0f, null);
			Dictionary<string, string> replacementText = new Dictionary<string, string>();
			replacementText.Clear();
			replacementText.Add("CV_TOKEN_AMT", m_controller.GetBonusAmount.ToString("N0", CultureInfo.InvariantCulture));
			m_lblTokenAmount.text = AppContent.LocaleManagerInstance.ReplaceVariables( AppContent.LocaleManagerInstance.GetCopy("CP_DAILY_BONUS_PROMPT_TOKEN_AMOUNT"), replacementText);
		}
		#endregion

		// - - - - - - - - - - - - - - - - - - - - - - - -
		// EVENT HANDLERS
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region EVENT HANDLERS
		private void HandleClaimRewardOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Unhooked first so a repeated click cannot claim the reward twice.
			RemoveListeners ();
			m_controller.HandleClaimRewardOnClick ();
		}
		#endregion


		// - - - - - - - - - - - - - - - - - - - - - - - -
		// INTERFACE IMPLEMENTATION
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region INTERFACE IMPLEMENTATION
		/// <summary>
		/// Removes the listeners.
		/// </summary>
		public override void RemoveListeners ()
		{
			m_btnCollectTokenBonus.OnClick -= HandleClaimRewardOnClick;
		}

		/// <summary>
		/// Adds the listeners.
		/// </summary>
		public override void AddListeners ()
		{
			m_btnCollectTokenBonus.OnClick += HandleClaimRewardOnClick;
		}
		#endregion

		// - - - - - - - - - - - - - - - - - - - - - - - -
		// DISPOSE METHODS
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region DISPOSE METHODS
		/// <summary>
		/// Disposes this instance.
		/// </summary>
		protected override void DisposeSelf ()
		{
			// Passing false kills the tween without completing it, so RollUpTokenAwardOnComplete
			// never runs and no sound plays after dispose.
			DOTween.Kill(rollupTokenAwardId, false);
			m_controller.PromptDisposed();
			m_controller = null;
			base.DisposeSelf ();
		}
		#endregion
	}
}
