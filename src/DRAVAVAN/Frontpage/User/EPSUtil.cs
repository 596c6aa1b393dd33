/*
 * Sends platform, advertising-ID and user identifiers to a remote service in two chained REST
 * calls. UpdateEPS creates a short-lived instance whose DoUpdate requests an access token. When
 * the token arrives, OnMidTierAccessSuccess builds a MaidDataVO and posts it with that token. Each
 * response handler detaches its own listeners before moving on. A token failure, a post success
 * and a post failure all end in DisposeSelf, which releases both services held in the two fields.
 */
using Altetia.Core;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.Constants;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.Util;
using System;
using UnityEngine;

namespace DRAVAVAN.Frontpage.User
{
    /// <summary>
    /// The constructor is private, so UpdateEPS is the only way to start an update; each call runs
    /// one independent token-then-post sequence.
    /// </summary>
    public class EPSUtil : KAbstractDisposable
    {
        /// <summary>
        /// Created in DoUpdate and read again in OnMidTierAccessSuccess to get the token;
        /// DisposeSelf disposes it and sets it to null.
        /// </summary>
        private GetMidTierAccessTokenService getMidTierAccessTokenService;
        /// <summary>
        /// Created only after a token arrives, so it stays null if the token request fails; the
        /// listener helpers and DisposeSelf check for that.
        /// </summary>
        private MidTierPassthrough2EPSService midTierPassthrough2EPSService;

        private EPSUtil()
        {
        }

        public static void UpdateEPS()
        {
            EPSUtil util = new EPSUtil();
            util.DoUpdate();
        }

        private void DoUpdate()
        {
            FPLogger.Log("Updating EPS MAIDs data", "#0080ff");
            // Listeners are attached before CallService so the handlers are in place whenever the
            // service reports its result.
            getMidTierAccessTokenService = new GetMidTierAccessTokenService();
            AddMidTierAccessServiceListeners();
            AppContent.Instance.RestManager.CallService(getMidTierAccessTokenService, false);
        }

        private void OnMidTierAccessFail(object sender, RESTServiceEventArgs e)
        {
            FPLogger.Log("Mid tier access failed.", "#0080ff");
            RemoveMidTierAccessServiceListeners();
            // On token failure the second call is never made and the instance ends here.
            DisposeSelf();
        }

        private void OnMidTierAccessSuccess(object sender, RESTServiceEventArgs e)
        {
            // Detached first so the token service can no longer invoke these handlers once the
            // flow moves to the second call.
            RemoveMidTierAccessServiceListeners();

            string accessToken = getMidTierAccessTokenService.GetAccessToken();

            MaidDataVO vo = new MaidDataVO();

            // Aspects are added in this order; the device and user steps may add nothing, so the
            // payload can hold just the platform entry.
            GetPlatform(ref vo);
            GetDeviceInfo(ref vo);
            GetUserInfo(ref vo);

            // The token from the first call authorises the second; the payload goes in with it.
            midTierPassthrough2EPSService = new MidTierPassthrough2EPSService(accessToken, vo);
            AddMidTierPassthroughServiceListeners();
            AppContent.Instance.RestManager.CallService(midTierPassthrough2EPSService, false);
        }

        private void GetPlatform(ref MaidDataVO vo)
        {
            // The key is always "android" here, whatever platform the app runs on.
            string platformKey = string.Empty;

            //create a string that contains the platform type
            platformKey = "android";

            vo.AddAspect("platform", platformKey);
        }

        private void GetDeviceInfo(ref MaidDataVO vo)
        {
            string aIDKey = string.Empty;
            string aID = DeviceIDUtil.GetDeviceID();

            //if there is no device id then return
            if (string.IsNullOrEmpty(aID))
            {
                return;
            }

            aIDKey = "android_aid";

            FPLogger.Log("Device id: " + aID, "#0080ff");

            vo.AddAspect(aIDKey, aID);
        }

        private void GetUserInfo(ref MaidDataVO vo)
        {
            // A stored GMT takes priority; when present, the UID is not read or decrypted.
            if (!string.IsNullOrEmpty(AppContent.Instance.UserData.GMT))
            {
                vo.AddAspect("dravavan_gmt", AppContent.Instance.UserData.GMT);
                return;
            }

            //otherwise check for UID and decrypt
            string uid = AppContent.Instance.UserData.UID;
            string decryptedUIDString = string.Empty;
            //if uid is not null then decrypt
            if (!string.IsNullOrEmpty(uid))
            {
                // Decryption is attempted only for a non-empty UID; otherwise the string stays
                // empty and no user aspect is added.
                decryptedUIDString = ServerConstants.ENCRYPTION_SERVER_DECRYPT.Decrypt_ECB(uid);
            }

            //if the decrypted string is not null and continas the token and guid then split
            if (!string.IsNullOrEmpty(decryptedUIDString))
            {
                //split String[0] is guid
                string[] userToken = decryptedUIDString.Split(new char[] { '~' });

                //if we got the guid
                if (userToken.Length > 0 && !string.IsNullOrEmpty(userToken[0]))
                {
                    //set the GMT into the Dictionary
                    vo.AddAspect("dravavan_gmt", userToken[0]);
                }
            }
        }

        private void OnMidTierPassThroughSuccess(object sender, RESTServiceEventArgs e)
        {
            FPLogger.Log("Payload sent to EPS.", "#0080ff");
            RemoveMidTierPassthroughServiceListeners();
            DisposeSelf();
        }

        private void OnMidTierPassThroughFail(object sender, RESTServiceEventArgs e)
        {
            FPLogger.Log("Failed to send payload to EPS.", "#0080ff");
            RemoveMidTierPassthroughServiceListeners();
            DisposeSelf();
        }

        private void AddMidTierAccessServiceListeners()
        {
            // The guard lets these helpers run safely from DisposeSelf whatever stage the flow
            // reached.
            if (getMidTierAccessTokenService == null)
            {
                return;
            }

            getMidTierAccessTokenService.OnSuccess += OnMidTierAccessSuccess;
            getMidTierAccessTokenService.OnFailure += OnMidTierAccessFail;
        }

        private void RemoveMidTierAccessServiceListeners()
        {
            if (getMidTierAccessTokenService == null)
            {
                return;
            }

            getMidTierAccessTokenService.OnSuccess -= OnMidTierAccessSuccess;
            getMidTierAccessTokenService.OnFailure -= OnMidTierAccessFail;
        }

        private void AddMidTierPassthroughServiceListeners()
        {
            if (midTierPassthrough2EPSService == null)
            {
                return;
            }

            midTierPassthrough2EPSService.OnSuccess += OnMidTierPassThroughSuccess;
            midTierPassthrough2EPSService.OnFailure += OnMidTierPassThroughFail;
        }

        private void RemoveMidTierPassthroughServiceListeners()
        {
            if (midTierPassthrough2EPSService == null)
            {
                return;
            }

            midTierPassthrough2EPSService.OnSuccess -= OnMidTierPassThroughSuccess;
            midTierPassthrough2EPSService.OnFailure -= OnMidTierPassThroughFail;
        }

        /// <summary>
        /// The handlers call this after removing their own listeners; removing a handler that is no
        /// longer subscribed has no effect, so the repeated removals here are harmless. Both
        /// services are disposed and nulled before the base disposal runs.
        /// </summary>
        protected override void DisposeSelf()
        {
            FPLogger.Log("Disposing EPSUtil", "#0080ff");
            RemoveMidTierAccessServiceListeners();
            RemoveMidTierPassthroughServiceListeners();

            if (getMidTierAccessTokenService != null)
            {
                getMidTierAccessTokenService.Dispose();
                getMidTierAccessTokenService = null;
            }

            if (midTierPassthrough2EPSService != null)
            {
                midTierPassthrough2EPSService.Dispose();
                midTierPassthrough2EPSService = null;
            }

            base.DisposeSelf();
        }
    }
}
