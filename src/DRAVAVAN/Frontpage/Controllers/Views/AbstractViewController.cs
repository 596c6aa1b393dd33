/*
 * Base for view controllers. It loads a view into the "VIEW" layer (or a forced layer) behind the
 * global loader, and keeps the loaded view along with its play-in and play-out subscriptions. It
 * also offers reward and guided-search helpers for views that are MonetizedContentView instances.
 * Claiming a reward first goes through the user gate; for a user type other than 0, it subscribes
 * to the shared ClaimRewardUtil success and failure events and starts the claim, and a reply with
 * a matching zone id and type detaches both handlers. CleanupController removes those handlers and
 * the success callback whenever the controller is cleared, before its layer is emptied.
 */
using Altetia.Events;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.Data.Content;
using System;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Util;

namespace DRAVAVAN.Frontpage.Controllers.Views
{
    /// <summary>
    /// Controllers will control the Views, the functions in the controller will be what need to be shown etc. USER Interactions will be handled from view and passed to a controller or 
    /// </summary>
    public class AbstractViewController : AbstractController
    {
        #region members
        protected AbstractView m_abstractView;
        /// <summary>
        /// The reward amount from the last SetRewardData call; it is passed on to the claim
        /// request.
        /// </summary>
        int m_nRewardValue;

        /// <summary>
        /// The view's success callback for the pending claim; it runs once a matching success event
        /// arrives and is cleared on cleanup.
        /// </summary>
        private Action HandleClaimRewardSuccess;
        /// <summary>
        /// Pending claim data; its zone id and type are the key used to match shared success and
        /// failure events to this controller.
        /// </summary>
        private RewardDataVO m_PendingRewardDataVO;
        private string m_PendingClaimRewardTrackingID;
        #endregion

        #region public methods
        public AbstractViewController() : base() { }

		#region overrides
		public override void SetControllerType()
		{
			m_controllerType = CONTROLLER_TYPE.VIEW_CONTROLLER;
		}

		public override void Show()
		{
			throw new NotSupportedException();
		}

		protected override void Show(string assetKey, string forcedLayer = null, string[] requiredAssetLibraries = null)
		{
            m_ActiveAssetKey = assetKey;
            m_ActiveLayerKey = (forcedLayer == null) ? "VIEW" : forcedLayer;
            m_RequiredLibraries = requiredAssetLibraries;

            // Subscribing before showing means OnLoaderShown cannot be missed; the handler
            // detaches itself before it starts the view load.
            AppContent.Instance.GlobalLoader.OnLoaderShown += HandleOnLoaderShown;
            AppContent.Instance.GlobalLoader.Show();
		}

        private void HandleOnLoaderShown (object sender,EventArgs e)
        {
            AppContent.Instance.GlobalLoader.OnLoaderShown -= HandleOnLoaderShown;

            AppContent.Instance.UIManager.Show<AbstractView> (m_ActiveAssetKey, this, false, m_ActiveLayerKey, m_RequiredLibraries)
                .AddProgressEventHandler (AppContent.Instance.GlobalLoader.HandleProgressUpdate)
                .AddCompleteEventHandler (HandleViewOnComplete);
        }

        /// <summary>
        /// Overrides should call this first, because it assigns m_abstractView, which the reward
        /// helpers and Enable/Disable rely on.
        /// </summary>
        protected virtual void HandleViewOnComplete (object sender, UILoaderEventArgs<AbstractView> e)
        {
            m_abstractView = e.Loader.UIInstance;

            m_abstractView.OnPlayInStart += HandleOnPlayInStart;
            m_abstractView.OnPlayOutComplete += HandleOnPlayOutComplete;
        }

        protected virtual void HandleOnPlayInStart (object sender, UIEventArgs e)
        {
            m_abstractView.OnPlayInStart -= HandleOnPlayInStart;
        }

        protected virtual void HandleOnPlayOutComplete (object sender, UIEventArgs e)
        {
            m_abstractView.OnPlayOutComplete -= HandleOnPlayOutComplete;
            m_abstractView.RemoveListeners ();
            m_abstractView = null;
        }

        /// <summary>
        /// Null data is ignored. A reward already claimed for the same zone id and type is marked
        /// redeemed on the passed object before the button is refreshed with ClaimReward as its
        /// handler.
        /// </summary>
        protected void SetRewardData(RewardDataVO rewardDataVO)
        {
            if (rewardDataVO == null)
            {
                return;
            }

            m_nRewardValue = rewardDataVO.RewardValue;

            if (AppContent.Instance.CachedServerData.HasClaimedReward(rewardDataVO.ZoneId, rewardDataVO.ZoneType) == true)
            {
                rewardDataVO.Redeemed = true;
            }

            (m_abstractView as MonetizedContentView).RefreshClaimRewardButton(rewardDataVO, ClaimReward);
        }

        protected void SetGuidedSearchData(ContentDataVO guidedSearchDataVO)
        {
            if (guidedSearchDataVO == null)
            {
                return;
            }

            (m_abstractView as MonetizedContentView).AddGuidedSearchPanel();
            (m_abstractView as MonetizedContentView).RefreshGuidedSearchPanel(guidedSearchDataVO, PerformGuidedSearch);
        }

        /// <summary>
        /// Stores the claim context and opens the user gate; the claim continues in
        /// HandleOnShouldRegisterComplete. A second call before then overwrites the pending data
        /// and callback.
        /// </summary>
        protected void ClaimReward(string m_trackingID, RewardDataVO _rewardDataVO, Action successHandler)
        {
			FPLogger.Log ("AbstractViewController::ClaimReward", "#0080ff");
			m_PendingRewardDataVO = _rewardDataVO;
            m_PendingClaimRewardTrackingID = m_trackingID;
            HandleClaimRewardSuccess = successHandler;

            AppContent.Instance.UserUtil.ShowUserGate(HandleOnShouldRegisterComplete);
        }

        protected virtual void PerformGuidedSearch(string searchTerm)
        {
            FPLogger.Log("searchterm: " + searchTerm, "#0080ff");
        }
        #endregion

        #region protected methods        
        private void HandleOnShouldRegisterComplete()
        {
			FPLogger.Log ("AbstractViewController::HandleOnShouldRegisterComplete (1)", "#0080ff");

            // A user type of 0 ends the claim here, so ClaimRewardUtil is never contacted.
            if (AppContent.Instance.UserData.UserType == 0)
            {
                return;
            }

            PreClaimRewardHook();
        }

        /// <summary>
        /// Virtual so subclasses can step in before the claim. The handlers are attached before the
        /// request so that an early reply is not missed, and ClaimedReward is also handed to the
        /// utility.
        /// </summary>
        protected virtual void PreClaimRewardHook()
        {
            ClaimRewardUtil.ClaimRewardSuccess += HandeClaimRewardSuccess;
            ClaimRewardUtil.ClaimRewardFailure += HandeClaimRewardFailure;

            ClaimRewardUtil.Instance.ClaimReward(m_PendingRewardDataVO, m_PendingClaimRewardTrackingID, m_nRewardValue, HandleClaimRewardSuccess, ClaimedReward);
        }

        private void HandeClaimRewardSuccess(object sender, ClaimRewardEventArgs e)
        {
			FPLogger.Log ("AbstractViewController::HandeClaimRewardSuccess", "#0080ff");

            // The success event is shared by all listeners, so a reply for another zone is ignored
            // and the handler stays attached. A match detaches both handlers, runs the view's
            // callback and then calls the ClaimedReward hook.
            if (e.ZoneId == m_PendingRewardDataVO.ZoneId && e.ZoneType == m_PendingRewardDataVO.ZoneType)
            {
                ClaimRewardUtil.ClaimRewardSuccess -= HandeClaimRewardSuccess;
                ClaimRewardUtil.ClaimRewardFailure -= HandeClaimRewardFailure;

                HandleClaimRewardSuccess();

                ClaimedReward();
            }
        }

        private void HandeClaimRewardFailure(object sender, ClaimRewardEventArgs e)
        {
			FPLogger.Log ("AbstractViewController::HandeClaimRewardFailure", "#0080ff");

            // A matching failure only detaches both handlers; the pending data stays until the
            // next claim overwrites it.
            if (e.ZoneId == m_PendingRewardDataVO.ZoneId && e.ZoneType == m_PendingRewardDataVO.ZoneType)
            {
                ClaimRewardUtil.ClaimRewardSuccess -= HandeClaimRewardSuccess;
                ClaimRewardUtil.ClaimRewardFailure -= HandeClaimRewardFailure;
            }
        }

        /// <summary>
        /// An empty hook for subclasses; it runs after a matching success and is also passed to
        /// ClaimRewardUtil.
        /// </summary>
        protected virtual void ClaimedReward()
        {
            
        }

        #endregion
        #endregion
        #region overrides

        public override void Disable()
        {
            // Needs a loaded view; m_abstractView is null before HandleViewOnComplete and after
            // play-out completes.
            m_abstractView.gameObject.SetActive(false);
        }

        public override void Enable()
        {
            m_abstractView.gameObject.SetActive(true);
        }

        public override void ClearSelf()
        {
            ClearSelf(m_ActiveLayerKey);
        }

        protected override void ClearSelf(string layerID)
        {          
            // Cleanup runs before the layer is cleared, so no claim handler stays attached to a
            // view that is gone.
            CleanupController();
            
            AppContent.Instance.UIManager.ClearLayer(layerID);
        }

        protected override void CleanupController()
        {
            ClaimRewardUtil.ClaimRewardSuccess -= HandeClaimRewardSuccess;
            ClaimRewardUtil.ClaimRewardFailure -= HandeClaimRewardFailure;
            HandleClaimRewardSuccess = null;
        }

       
        #endregion
    }
}
