/*
 * Shows the rewards prompt for reward data passed in by the caller. Loading hides the global
 * loader and animates in. Closing clears the controller, while redeeming tracks an event, opens
 * the redeem URL and then clears. PromptDisposed raises OnComplete for listeners.
 */
using Altetia.AssetManagement;
using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using System;

namespace DRAVAVAN.Frontpage.Controllers.Prompts
{
    public class DRAVAVANRewardsPromptController : AbstractPromptController
    {
        public event System.EventHandler OnComplete;

        public DRAVAVANRewardsPromptController(BaseNetDataVO vo)
        {
            // The cast with as yields null when the value is not DRAVAVANRewardsDataVOs, so the
            // property can be null.
            DRAVAVANRewardsDataVOs = vo as DRAVAVANRewardsDataVOs;
        }

        public DRAVAVANRewardsDataVOs DRAVAVANRewardsDataVOs { get; private set; }

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractPrompt> e)
        {
			 base.HandleViewOnComplete(sender, e);

			AppContent.Instance.GlobalLoader.Hide();
			m_abstractPrompt.AnimateUIIn();
		}

        #region Prompt Handlers
        public void HandleCloseBtnOnClick()
        {
            AppContent.UIFactory.Clear(this);
        }

        public void RedeemDRAVAVANReward(string alias)
        {
            // The alias argument is not used. Every reward opens the same configured redeem URL.
            AppContent.Instance.TrackingManager.TrackEvent("TOKENS_ENTERNOW_TAP");

            AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.RedeemContestTokenURL);
            // The URL is opened before the controller is cleared.
            AppContent.UIFactory.Clear(this);
        }

        #endregion

        public override void Show()
        {
            Show("PromptDRAVAVANRewards.prefab", null, new string[] { "LibraryAudio", "LibraryDRAVAVANRewardsUIAssets", "LibraryBGUIAssets", "LibraryCommonUIAssets" });
        }

        public void PromptDisposed()
        {
            // OnComplete is raised only when PromptDisposed is called, not by Clear or cleanup.
            EventUtil.NotifyEvent(OnComplete, this);
        }

        protected override void CleanupController()
        {
            base.CleanupController();
        }
    }
}
