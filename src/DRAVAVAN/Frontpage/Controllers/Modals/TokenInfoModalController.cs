/*
 * Runs the token info modal. Once its view has loaded, it hides the global loader and starts
 * listening for bottom HUD selections, and any such selection closes the modal. The contest button
 * shows the loader and starts a rewards service held in a field. On success that service's data
 * opens a rewards prompt. On failure a user gate runs a callback that opens the redeem URL only
 * for user type 1. Each path removes the service listeners before it disposes of the service, and
 * the controller cleanup does the same for a request still pending.
 */
using Altetia.AssetManagement;
using Altetia.Events;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Controllers.Prompts;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.HUD;
using System;

namespace DRAVAVAN.Frontpage.Controllers.Modals
{
    public class TokenInfoModalController : AbstractModalController
    {
        /// <summary>
        /// Set only while a rewards request is in flight. The success and failure handlers and
        /// CleanupController null it, so the null checks in the two helpers guard against cleaning
        /// up twice.
        /// </summary>
        private LoadDRAVAVANRewardsService m_loadDRAVAVANRewardsService;

        public TokenInfoModalController() : base() { }

        #region View Complete and Setup

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractModal> e)
        {
			 base.HandleViewOnComplete(sender, e);

            // The subscription is removed in HandleBottomHUDOptionSelected and again in
            // CleanupController. Removing a handler that is not attached does nothing, so either
            // order is harmless.
            HUDBottom.HandleBottomHUDOptionSelected += this.HandleBottomHUDOptionSelected;

            AppContent.Instance.GlobalLoader.Hide();
        }

        #endregion

        #region Token Info Modal Handlers
        /// <summary>
        /// Resets the HUD menu first, then empties the modal stack, then clears this controller.
        /// </summary>
        public void HandleBackBtnOnClick()
        {
            HUDBottom.DispatchResetMenu();
            AppContent.UIFactory.ClearModalStack();
            AppContent.UIFactory.Clear(this);
        }

        public void HandleRedeemTokenBtnOnClick()
        {
            AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.MoreAboutDRAVAVANRewardsURL);
        }

        private void RemoveDRAVAVANRewardsListeners()
        {
            if (m_loadDRAVAVANRewardsService != null)
            {
                m_loadDRAVAVANRewardsService.OnSuccess -= HandleDRAVAVANRewardsServiceOnSuccess;
                m_loadDRAVAVANRewardsService.OnFailure -= HandleDRAVAVANRewardsServiceOnFailure;
            }
        }

        private void CleanupDRAVAVANRewardsService()
        {
            if (m_loadDRAVAVANRewardsService != null)
            {
                m_loadDRAVAVANRewardsService.Dispose();
                m_loadDRAVAVANRewardsService = null;
            }
        }

        public void HandleContestBtnOnClick()
        {
            AppContent.Instance.GlobalLoader.Show();

            AppContent.Instance.TrackingManager.TrackEvent("TOKENS_REDEEMNOW_TAP");

            // A new service is created on every tap. The handlers are attached before CallService,
            // so a reply that arrives at once is not missed.
            m_loadDRAVAVANRewardsService = new LoadDRAVAVANRewardsService();
            m_loadDRAVAVANRewardsService.OnSuccess += HandleDRAVAVANRewardsServiceOnSuccess;
            m_loadDRAVAVANRewardsService.OnFailure += HandleDRAVAVANRewardsServiceOnFailure;
            m_loadDRAVAVANRewardsService.CallService(false);
        }

        void HandleDRAVAVANRewardsServiceOnFailure(object sender, RESTServiceEventArgs e)
        {
            AppContent.Instance.GlobalLoader.Hide();
            // The listeners are detached before the gate is shown, so a late callback from this
            // service cannot fire either handler again.
            RemoveDRAVAVANRewardsListeners();
            // On failure the loader is hidden, and the user gate is shown instead of an
            // error, with guest-specific copy as the last arguments.
            AppContent.Instance.UserUtil.ShowUserGate(HandleFeatureActionRedeem, 1, true, "CP_SHOULD_REGISTER_HEADER", "CP_SHOULD_REGISTER_BODY",
                                                      1, "CP_GUEST_GATE_HEADER", "CP_GUEST_GATE_BODY");
            CleanupDRAVAVANRewardsService();
        }

        void HandleDRAVAVANRewardsServiceOnSuccess(object sender, RESTServiceEventArgs e)
        {
            AppContent.Instance.GlobalLoader.Hide();
            RemoveDRAVAVANRewardsListeners();
            // The reward data is read before CleanupChangeRewardsService nulls the field. Swapping
            // the two lines would throw a null reference.
            AppContent.UIFactory.Create(new DRAVAVANRewardsPromptController(m_loadDRAVAVANRewardsService.DRAVAVANRewardsDataVOs));
            CleanupDRAVAVANRewardsService();
        }

        private void HandleFeatureActionRedeem()
        {
            // The gate calls back here. Only user type 1 gets the redeem URL, and any other type
            // gets an info error instead of navigation.
            if(AppContent.Instance.UserData.UserType == 1)
            {
                AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.RedeemContestTokenURL);
            }
            else
            {
                AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader("CP_OOPS")
                                                                             .AddMessage("CP_USER_MUST_BE_FULL_REGISTERED")
                                                                             .AddButton("CP_BTN_OK", null));
            }
        }

        public void HandleTokenHistoryBtnOnClick()
        {
            AppContent.Instance.UserUtil.ShowUserGate(HandleShouldRegisterReturn, 1, false, "CP_SHOULD_REGISTER_HEADER", "CP_SHOULD_REGISTER_BODY");   
        }

        private void HandleShouldRegisterReturn()
        {
            // Users who are not type 1 when the gate returns are silently dropped, with no
            // tracking and no URL.
            if(AppContent.Instance.UserData.UserType != 1)
            {
                return;
            }

            AppContent.Instance.TrackingManager.TrackEvent("TOKENS_HISTORY_TAP");

            AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.TokenHistoryURL);
        }

        #endregion

        #region Token Info Modal Properties

        public override void Show()
        {
            Show("ModalTokenInfo.prefab", null, new string[] { "LibraryAudio"});
        }

        #endregion

        #region Event Handlers

		private void HandleBottomHUDOptionSelected (object sender, EventArgs e)
		{
			// Unsubscribes before Clear so that further HUD selections cannot re-enter this
			// handler on a cleared controller.
			HUDBottom.HandleBottomHUDOptionSelected -= this.HandleBottomHUDOptionSelected;

			AppContent.UIFactory.Clear(this);
		}

        #endregion

        protected override void CleanupController()
        {
            // Announces that the modal closed and resets the menu before the subscription and the
            // service are torn down.
            HUDBottom.DispatchBottomHUDOptionTokenInfoClosed();
            HUDBottom.DispatchResetMenu();

            HUDBottom.HandleBottomHUDOptionSelected -= this.HandleBottomHUDOptionSelected;

            // Covers closing while a rewards request is pending. The listeners are detached first
            // so that disposal cannot route into the handlers.
            RemoveDRAVAVANRewardsListeners();
            CleanupDRAVAVANRewardsService();

			base.CleanupController();
		}
    }
}
