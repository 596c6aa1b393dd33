/*
 * Sends named events to the Leanplum manager and drops them while the manager is disabled. The
 * promo helpers build a string parameter set before sending it: user state, promo key, an optional
 * media source and campaign, and, for failures, an error description. Each helper adds distinct
 * keys, because Dictionary.Add throws on a repeated key.
 */
using System;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.Util;
using DRAVAVAN.Common.Manager;

namespace DRAVAVAN.Frontpage.Manager
{
	/// <summary>
	/// Manages event tracking to Leanplum
	/// </summary>
	public class TrackingManager : BaseManager
	{
		public TrackingManager(bool _isEnabled) : base(_isEnabled)
		{
		}

		public void TrackEvent(String _event, Dictionary<string, string> _params = null)
		{
			if (!IsEnabled)
			{
				return;
			}

			// Values are copied into an object-typed dictionary, which is the parameter type
			// LeanplumManager.TrackEvent takes here.
			Dictionary<string, object> _newParams = new Dictionary<string, object>();

			if (_params != null )
			{
				foreach (KeyValuePair<string, string> _item in _params)
				{
					_newParams.Add(_item.Key, _item.Value);
				}
			}

			AppContent.Instance.LeanplumManager.TrackEvent(_event, _newParams);
		}

		/// <summary>
		/// PROMO_LAUNCH
		/// </summary>
		/// <param name="originalURL">Original URL.</param>
		/// <param name="mediaSource">Media source.</param>
		/// <param name="campaign">Campaign.</param>
		public void TrackPromoOnLaunch(string originalURL, string mediaSource = "", string campaign = "")
		{
			Dictionary<string, string> p = new Dictionary<string, string>();
			// PromoUtil passes a bare promo key here instead of a URL; GetPromoKeyFromUrl then
			// uses that key as it is.
			GetUserState(ref p);

			AddPromoKeyToParams(ref p, originalURL);
			AddMediaSoruceCampaign(ref p, mediaSource, campaign);
			AppContent.Instance.TrackingManager.TrackEvent("PROMO_LAUNCH", p);
		}

		/// <summary>
		/// PROMO_SUCCESS
		/// </summary>
		/// <param name="originalURL">Original URL.</param>
		/// <param name="mediaSource">Media source.</param>
		/// <param name="campaign">Campaign.</param>
		public void TrackPromoOnSuccess(string originalURL, string mediaSource = "", string campaign = "")
		{
			Dictionary<string, string> p = new Dictionary<string, string>();
			AddPromoKeyToParams(ref p, originalURL);
			GetUserState(ref p);
			AddMediaSoruceCampaign(ref p, mediaSource, campaign);
			AppContent.Instance.TrackingManager.TrackEvent("PROMO_SUCCESS", p);
		}

		/// <summary>
		/// PROMO_FAIL
		/// </summary>
		/// <param name="originalURL">Original URL.</param>
		/// <param name="errorDescription">Error description.</param>
		/// <param name="mediaSource">Media source.</param>
		/// <param name="campaign">Campaign.</param>
		public void TrackPromoOnFail(string originalURL, string errorDescription, string mediaSource = "", string campaign = "")
		{
			Dictionary<string, string> p = new Dictionary<string, string>();
			AddPromoKeyToParams(ref p, originalURL);
			GetUserState(ref p);
			AddMediaSoruceCampaign(ref p, mediaSource, campaign);
			// Added unconditionally, so a null or empty description is still sent under this key.
			p.Add("Error Description", errorDescription);
			AppContent.Instance.TrackingManager.TrackEvent("PROMO_FAIL", p);
		}

		private void AddMediaSoruceCampaign(ref Dictionary<string, string> p, string mediaSource, string campaign)
		{
			if (!string.IsNullOrEmpty(mediaSource))
			{
				p.Add("Media-Source", mediaSource);
			}
			if (!string.IsNullOrEmpty(campaign))
			{
				p.Add("Campaign", campaign);
			}
		}

		private void AddPromoKeyToParams(ref Dictionary<string, string> p, string url)
		{
			// With no URL, the event is sent without a Promo-Key entry.
			if (string.IsNullOrEmpty(url))
			{
				return;
			}

			p.Add("Promo-Key", GetPromoKeyFromUrl(url));

		}

		private void GetUserState(ref Dictionary<string, string> p)
		{
			string userState = "Not Recognized";
			// Any UserType other than 0 counts as recognized; missing user data counts as not
			// recognized.
			if (AppContent.Instance.UserData != null && AppContent.Instance.UserData.UserType != 0)
			{
				userState = "Recognized";
			}

			p.Add("User State", userState);
		}

		private string GetPromoKeyFromUrl(string url)
		{
			Dictionary<string, string> queryStringVariables = URLUtil.GetQueryParamsFromURL(url);
			string ret = url;
			if (queryStringVariables.ContainsKey("promo-key"))
			{
				ret = queryStringVariables["promo-key"];
			}

			return ret;
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
