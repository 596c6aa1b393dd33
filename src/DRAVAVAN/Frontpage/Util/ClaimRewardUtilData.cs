/*
 * Two plain data holders for reward claims: the per-request values that ClaimRewardUtil keeps
 * until a claim response arrives, and the event arguments that carry the zone id and type to
 * result subscribers.
 */
using UnityEngine;
using Altetia.Data;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Controllers;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.Core;
using DRAVAVAN.Frontpage.Net;
using Altetia.NetworkREST;
using System;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.UI.Cells;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.Util
{
    public class ClaimRewardUtilData : KAbstractDataVO
    {
        /// <summary>
        /// Zone id and type are copied from the claimed RewardDataVO and passed back in
        /// ClaimRewardEventArgs.
        /// </summary>
        public string zoneId;
        public int zoneType;
        public string pendingClaimRewardTrackingID;
        /// <summary>
        /// Credit added to the user when the claim succeeds.
        /// </summary>
        public int rewardValue;
        public System.Action HandleClaimRewardSuccess;
        public System.Action ClaimedReward;

        public ClaimRewardUtilData() : base()
        {
        }
    }
    /// <summary>
    /// Values are set once in the constructor and exposed only through getters, so subscribers
    /// cannot change them.
    /// </summary>
    public class ClaimRewardEventArgs : EventArgs
    {
        private string zoneId;
        private int zoneType;

        public ClaimRewardEventArgs(string id, int type) : base()
        {
            zoneId = id;
            zoneType = type;
        }

        public string ZoneId { get { return zoneId; } }

        public int ZoneType { get { return zoneType; } }
    }

}
