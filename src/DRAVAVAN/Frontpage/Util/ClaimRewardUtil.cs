/*
 * Sends reward-claim requests to the server and reports their results through two static events.
 * ClaimReward pairs each new ClaimRewardService with its request data in a dictionary, so several
 * claims can be in flight and each response finds its own zone and reward value. On success the
 * claim is tracked, cached and credited to the user, the daily checklist is refreshed and
 * ClaimRewardSuccess fires. On failure ClaimRewardFailure fires and a fatal error with a restart
 * button is shown. Either way the entry is removed and the service disposed.
 */
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;
using System;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Controllers.Modals;

namespace DRAVAVAN.Frontpage.Util
{
    public class ClaimRewardUtil : Altetia.Core.KAbstractDisposable
    {
        /// <summary>
        /// Static, so subscribers survive across instances until DisposeSelf sets both events to
        /// null.
        /// </summary>
        public static event EventHandler<ClaimRewardEventArgs> ClaimRewardSuccess;
        public static event EventHandler<ClaimRewardEventArgs> ClaimRewardFailure;

        static private ClaimRewardUtil sz_instance = new ClaimRewardUtil();

        static public ClaimRewardUtil Instance
        {
            // Disposed on every restart (FrontpageApplication.DisposeSelf): the new run gets a new one.
            get { return sz_instance.IsDisposed ? (sz_instance = new ClaimRewardUtil()) : sz_instance; }
        }

        /// <summary>
        /// Keyed by service instance; each entry lives from ClaimReward until that service's
        /// success or failure handler runs.
        /// </summary>
        private Dictionary<ClaimRewardService, ClaimRewardUtilData> services = new Dictionary<ClaimRewardService, ClaimRewardUtilData>();
        private ClaimRewardUtil()
        {
        }

        public void ClaimReward(RewardDataVO pendingRewardDataVO, string pendingClaimRewardTrackingId, int rewardValue, Action handleClaimRewardSuccess, Action claimReward)
        {
            ClaimRewardService claimRewardService = new ClaimRewardService(pendingRewardDataVO);
            ClaimRewardUtilData newClaimRewardUtilData = new ClaimRewardUtilData();

            newClaimRewardUtilData.zoneId = pendingRewardDataVO.ZoneId;
            newClaimRewardUtilData.zoneType = pendingRewardDataVO.ZoneType;
            newClaimRewardUtilData.pendingClaimRewardTrackingID = pendingClaimRewardTrackingId;
            newClaimRewardUtilData.rewardValue = rewardValue;
            newClaimRewardUtilData.HandleClaimRewardSuccess = handleClaimRewardSuccess;
            newClaimRewardUtilData.ClaimedReward = claimReward;
            // Each call creates a new service object, so Add never meets a duplicate key.
            services.Add(claimRewardService, newClaimRewardUtilData);

            // The response comes back with the service as sender, which is how the handlers find
            // the matching entry.
            AppContent.Instance.RestManager.CallService(claimRewardService, false).AddSuccessCallback(HandleClaimRewardServiceOnSuccess).AddFailureCallback(HandleClaimRewardServiceOnFailure);
        }

        private void HandleClaimRewardServiceOnFailure(object sender, Altetia.NetworkREST.RESTServiceEventArgs e)
        {
            ClaimRewardService service = sender as ClaimRewardService;
            if (ClaimRewardFailure != null)
            {
                // The entry is read here and removed only at the end of this handler, after the
                // error dialog has been built from the service.
                ClaimRewardFailure(null, new ClaimRewardEventArgs(services[service].zoneId, services[service].zoneType));
            }
            AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create()
                .AddHeader("CP_FATAL_ERROR")
                .AddMessage("CP_UNABLE_TO_SYNC_WITH_SERVER")
                .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
                .AddErrorDetails(service.ServerMessage)
                .AddErrorURL(service.URL)
                );
            services.Remove(service);
            service.Dispose();
        }

        private void HandleClaimRewardServiceOnSuccess(object sender, Altetia.NetworkREST.RESTServiceEventArgs e)
        {
            ClaimRewardService service = sender as ClaimRewardService;
            // The request data is read and the entry removed before any side effects run.
            ClaimRewardUtilData thisRewardData = services[service];
            services.Remove(service);
            service.Dispose();
            Dictionary<string, string> extraData = new Dictionary<string, string>();
            extraData.Add("Category", thisRewardData.pendingClaimRewardTrackingID);
            AppContent.Instance.TrackingManager.TrackEvent("CONTENT_COLLECT_TOKENS", extraData);
            // Records the claimed zone in the cache, then adds the reward value to the user's
            // credit.
            AppContent.Instance.CachedServerData.CacheClaimReward(thisRewardData.zoneId, thisRewardData.zoneType);
            AppContent.Instance.UserData.UpdateUserCredit(thisRewardData.rewardValue);
            thisRewardData.rewardValue = 0;

            // Request the missions from the server in case they completed "collect a reward" as one of their daily tasks
            AppContent.Instance.UserUtil.RefreshDailyChecklist(false);

            DispatchClaimRewardSuccess(thisRewardData.zoneId, thisRewardData.zoneType);        
        }

        /// <summary>
        /// Public, so the success event can also be raised from outside this class; it does nothing
        /// when there are no subscribers.
        /// </summary>
        public void DispatchClaimRewardSuccess(string zoneID, int zoneType)
        {
            if (ClaimRewardSuccess != null)
            {
                EventUtil.NotifyEvent<ClaimRewardEventArgs>(ClaimRewardSuccess, null, new ClaimRewardEventArgs(zoneID, zoneType));
            }
        }

        /// <summary>
        /// Disposes every service still waiting, empties the map and drops all static subscribers,
        /// so handlers from a finished run are not called through the next instance.
        /// </summary>
        protected override void DisposeSelf()
        {
            // Dispose of ClaimRewardServices in services dic
            foreach (KeyValuePair<ClaimRewardService, ClaimRewardUtilData> kvp in services)
            {
                kvp.Key.Dispose();
            }
            services.Clear();
            ClaimRewardSuccess = null;
            ClaimRewardFailure = null;
            base.DisposeSelf();
        }
    }
}
