/*
 * Shows the daily bonus prompt and claims the bonus through a service. The streak length and bonus
 * amount are copied from the user data when the controller is built. Claiming shows the loader and
 * starts the service. On success the claim is tracked, the credit is added, the controller is
 * cleared and the bonus is marked unavailable. Failure shows a fatal error with a restart button.
 * Both paths detach the listeners before disposing of the service, and CleanupController does the
 * same if it runs mid-request.
 */
using Altetia.AssetManagement;
using Altetia.Events;
using Altetia.NetworkREST;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Controllers.Prompts
{
    public class DailyBonusPromptController : AbstractPromptController
    {
        private ClaimDailyBonusService m_claimDailyBonusService;

        public event EventHandler OnComplete;

        private readonly int m_nConsecutiveDays;
        private readonly int m_nBonusAmount;
        public DailyBonusPromptController() : base() 
        {
            // Both values are captured once. Later changes to DailyBonus do not change what is
            // tracked or credited.
            m_nConsecutiveDays = AppContent.Instance.UserData.DailyBonus.ConsecutiveDays;
            m_nBonusAmount = AppContent.Instance.UserData.DailyBonus.BonusAmount;
        }

        #region Properties
        public int GetConsecutiveDays
        { 
            get { return m_nConsecutiveDays; }
        }

        public int GetBonusAmount
        { 
            get { return m_nBonusAmount; }
        }
        #endregion

        #region View Complete and Setup

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractPrompt> e)
        {
            base.HandleViewOnComplete(sender, e);

            AppContent.Instance.GlobalLoader.Hide();
            m_abstractPrompt.AnimateUIIn();
        }

        #endregion

        #region Prompt Handlers

        public void HandleClaimRewardOnClick()
        {
            ClaimDailyBonus();
        }

        private void ClaimDailyBonus()
        {
            AppContent.Instance.GlobalLoader.Show();
            m_claimDailyBonusService = new ClaimDailyBonusService();
            m_claimDailyBonusService.OnSuccess += HandleOnSuccess;
            m_claimDailyBonusService.OnFailure += HandleOnFailure;
            // The listeners are attached before CallService, so a reply that arrives at once still
            // reaches them.
            m_claimDailyBonusService.CallService(false);
        }
 
        private void HandleOnFailure(object sender, RESTServiceEventArgs e)
        {
            RemoveClaimDailyBonusListeners();

            // The error details include the service URL. It is read here, before
            // CleanupClaimDailyBonusService nulls the field.
            AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_CLAIM_DAILY_BONUS_ERROR_HEADER")
                                                                           .AddMessage("CP_CLAIM_DAILY_BONUS_ERROR_BODY")
                                                                           .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
                                                                           .AddErrorDetails("Failed to claim daily bonus.").AddErrorURL(m_claimDailyBonusService.URL));
            CleanupClaimDailyBonusService();
        }

        private void HandleOnSuccess(object sender, RESTServiceEventArgs e)
        {
            // Tracks the streak length under "Days". For example, a streak of 3 sends Days = "3".
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("Days", m_nConsecutiveDays.ToString());
            AppContent.Instance.TrackingManager.TrackEvent("DAILYBONUS_COLLECT", parameters);

            AppContent.Instance.GlobalLoader.Hide();
            RemoveClaimDailyBonusListeners();

            // The captured amount is credited once the server accepts the claim. For example,
            // m_nBonusAmount 500 adds 500 to the user credit.
            AppContent.Instance.UserData.UpdateUserCredit(m_nBonusAmount);
            // Clear may run CleanupController, which disposes of the service and nulls it. The
            // later cleanup call is then guarded by its null check.
            AppContent.UIFactory.Clear(this);

            // Marked unavailable only on success, so after a failure the bonus still reads as
            // available.
            AppContent.Instance.UserData.DailyBonus.IsBonusAvailable = false;

            CleanupClaimDailyBonusService();
        }

        private void RemoveClaimDailyBonusListeners()
        {
            if (m_claimDailyBonusService != null)
            {
                m_claimDailyBonusService.OnSuccess -= HandleOnSuccess;
                m_claimDailyBonusService.OnFailure -= HandleOnFailure;
            }
        }

        private void CleanupClaimDailyBonusService()
        {
            if (m_claimDailyBonusService != null)
            {
                m_claimDailyBonusService.Dispose();
                m_claimDailyBonusService = null;
            }
        }

        #endregion

        public override void Show()
        {
            Show("PromptDailyBonus.prefab", null, new string[] { "LibraryAudio", "LibraryDailyBonusUIAssets", "LibraryCommonUIAssets" });
        }

        public void PromptDisposed()
        {
            EventUtil.NotifyEvent( OnComplete, this );
        }

        protected override void CleanupController()
        {
            // Covers a prompt closed mid-request. The listeners go first so that disposal cannot
            // reach the success or failure handlers.
            RemoveClaimDailyBonusListeners();
            CleanupClaimDailyBonusService();
            base.CleanupController();
        }
    }
}
