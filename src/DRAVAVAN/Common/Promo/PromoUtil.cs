/*
 * Gathers promo keys, story broadcasts and gmt/email values from launch payloads, and skips ones
 * that were already handled. Promo keys go into a queue. ProcessPendingPromo checks the head of
 * that queue with a CheckPromoService. Each success or failure handler dequeues that key, marks it
 * handled, then calls ProcessPendingPromo again. Once the queue is empty, the stored callback
 * receives the collected responses. Keys that failed with a guest or mini-registration error are
 * kept, so MarkPromoForRetry can queue them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Net;
using Altetia.Util;
using System;

namespace DRAVAVAN.Common.Promo
{
	public static class PromoUtil
	{
		/// <summary>
		/// Kept so the service handlers can pass the same callback into the recursive
		/// ProcessPendingPromo call.
		/// </summary>
		private static Action<IEnumerator<PromoResponseVO>> sz_CheckPromoCallbackSuccess;
		private static Action sz_CheckPromoCallbackFailure;

		/// <summary>
		/// Keys listed here are rejected by AddPotentialPromoKey until MarkPromoForRetry removes
		/// them.
		/// </summary>
		private static List<string> sz_HandledPromos = new List<string>();
		private static List<string> sz_HandledGMTs = new List<string>();
		private static List<string> sz_HandledEmails = new List<string>();

		/// <summary>
		/// The last arguments given to ProcessPendingPromo, reused for each following request in
		/// the chain.
		/// </summary>
		private static string m_gmt;
		private static int m_businessUnitId;

		/// <summary>
		/// The head stays queued while its request runs; only the service handlers dequeue it.
		/// </summary>
		private static Queue<PromoVO> sz_PendingPromo = new Queue<PromoVO>();
		private static List<PromoVO> sz_ErroredPromos = new List<PromoVO>();
		/// <summary>
		/// Filled by successful valid responses and handed to the callback once the queue is empty.
		/// </summary>
		private static List<PromoResponseVO> sz_promoResponses = new List<PromoResponseVO>();

		/// <summary>
		/// Eg :  a URL carrying ?promo-key=XYZ
		/// </summary>
		public static bool AddPotentialPromoKeyViaURL(string _url)
		{
			if (string.IsNullOrEmpty(_url))
			{
				return false;
			}

			DeeplinkUtil.HandleSearchParams(_url);

			Dictionary<string, string> queryStringVariables = URLUtil.GetQueryParamsFromURL(_url);

			bool _ret = false;
			// A URL without a promo-key parameter returns false, but its search parameters have
			// still been passed to DeeplinkUtil.
			if (queryStringVariables.ContainsKey("promo-key"))
			{
				_ret = AddPotentialPromoKey(queryStringVariables["promo-key"], _url);
			}

			return _ret;
		}

		/// <summary>
		/// Raw Entry
		/// </summary>
		public static bool AddPotentialPromoKey(string _promoKey, string fullURL = "", bool ignoreTracking = false)
		{
			if (string.IsNullOrEmpty(_promoKey))
			{
				return false;
			}

			//clean any unredable characters - like new lines at the end
			while (_promoKey.EndsWith(System.Environment.NewLine))
			{
				// TrimEnd removes every trailing character found in the newline string, so
				// "XYZ\r\n" becomes "XYZ" in one pass.
				_promoKey = _promoKey.TrimEnd(System.Environment.NewLine.ToCharArray());
			}

			PromoVO p = new PromoVO(_promoKey, fullURL);
			// A key already handled, or a PromoVO equal to one already queued, is refused before
			// anything is tracked.
			if (sz_HandledPromos.Contains(p.PromoKey) || sz_PendingPromo.Contains(p))
			{
				return false;
			}

			if (!ignoreTracking)
			{
				AppContent.Instance.TrackingManager.TrackPromoOnLaunch(_promoKey);
			}

			sz_PendingPromo.Enqueue(p);
			return true;
		}

		private static List<string> sz_handledBroadcasts = new List<string>();
		private static Dictionary<string, string> sz_pendingBroadcast = new Dictionary<string, string>();
		public static bool AddPotentialBroadcast(string payload)
		{
			if (string.IsNullOrEmpty(payload))
			{
				return false;
			}
			//clean any unredable characters - like new lines at the end
			while (payload.EndsWith(System.Environment.NewLine))
			{
				payload = payload.TrimEnd(System.Environment.NewLine.ToCharArray());
			}

			// The payload is expected as "storyId,categoryId", e.g. "123,45" pends key "123" with
			// "45"; fields after the second are ignored.
			string[] dataSet = payload.Split(',');
			if (dataSet.Length < 2)
			{
				return false;
			}

			// Only one entry per story id can be pending at a time.
			if (sz_pendingBroadcast.ContainsKey(dataSet[0]))
			{
				return false;
			}

			if (sz_handledBroadcasts.Contains(dataSet[0] + "," + dataSet[1]))
			{
				return false;
			}

			sz_pendingBroadcast.Add(dataSet[0], dataSet[1]);
			return true;
		}

		public static bool PendingBraodcasts()
		{
			return (sz_pendingBroadcast.Count > 0);
		}

		public static string GetPendingBroadcastStory()
		{
			string ret = string.Empty;

			// Returns the key reached last in the enumeration, or an empty string when nothing is
			// pending.
			foreach (KeyValuePair<string, string> entry in sz_pendingBroadcast)
			{
				ret = entry.Key;
			}

			return ret;
		}

		public static string GetPendingBroadcastStoryCategory(string storyId)
		{
			// Throws KeyNotFoundException for an id that is not pending.
			return sz_pendingBroadcast[storyId];
		}

		public static void HandleBradcast(string articleId, string catId)
		{
			sz_handledBroadcasts.Add(articleId + "," + catId);
			// Clears every pending broadcast, not only the one just recorded as handled.
			sz_pendingBroadcast.Clear();
		}

		public static bool IsPromoKeyPending()
		{
			return sz_PendingPromo.Count > 0;
		}

		public static void GetGMTandEmailFromPayload(string payload, out string gmt, out string email)
		{
			Dictionary<string, string> queryStringVariables = URLUtil.GetQueryParamsFromURL(payload);

			GetGMTandEmailFromPayload(queryStringVariables, out gmt, out email);
		}

		public static void GetGMTandEmailFromPayload(Dictionary<string, string> payloadParams, out string gmt, out string email)
		{
			gmt = null;
			email = null;

			// "gmt" wins over "e" and "email" wins over "em", e.g. "?e=abc&em=x" gives gmt "abc"
			// and email "x" unless they were already handled.
			if (payloadParams.ContainsKey("gmt"))
			{
				gmt = payloadParams["gmt"];
			}
			else if (payloadParams.ContainsKey("e"))
			{
				gmt = payloadParams["e"];
			}

			if (payloadParams.ContainsKey("email"))
			{
				email = payloadParams["email"];
			}
			else if (payloadParams.ContainsKey("em"))
			{
				email = payloadParams["em"];
			}

			// A value that was handled before comes back as null, the same as a missing one.
			if (!string.IsNullOrEmpty(gmt))
			{
				if (sz_HandledGMTs.Contains(gmt))
				{
					gmt = null;
				}
			}

			if (!string.IsNullOrEmpty(email))
			{
				if (sz_HandledEmails.Contains(email))
				{
					email = null;
				}
			}
		}

		public static void MarkGMTandEmailAsHandled(string gmt, string email)
		{
			if (!string.IsNullOrEmpty(gmt) && !sz_HandledGMTs.Contains(gmt))
			{
				sz_HandledGMTs.Add(gmt);
			}

			if (!string.IsNullOrEmpty(email) && !sz_HandledEmails.Contains(email))
			{
				sz_HandledEmails.Add(email);
			}
		}

		public static void ProcessPendingPromo(string _gmt, int _businessUnitId, Action<IEnumerator<PromoResponseVO>> _onCompleteSuccess)
		{
			m_gmt = _gmt;
			m_businessUnitId = _businessUnitId;
			sz_CheckPromoCallbackSuccess = _onCompleteSuccess;

			if (IsPromoKeyPending())
			{
				// Only one request runs at a time; the next one starts from the handler once this
				// one ends.
				PromoVO p = sz_PendingPromo.Peek();
				CheckPromoService s;
				if (!string.IsNullOrEmpty(p.Url))
				{
					s = new CheckPromoService(p.PromoKey, _businessUnitId, _gmt, p.Url);
				}
				else
				{
					s = new CheckPromoService(p.PromoKey, _businessUnitId, _gmt);
				}
				s.OnSuccess += HandleCheckPromoServiceSuccess;
				s.OnFailure += HandleCheckPromoServiceFailure;
				s.Call();
			}
			else if (sz_CheckPromoCallbackSuccess != null)
			{
				// The callback must read the enumerator before it returns, because a List
				// enumerator throws once its list is cleared here.
				sz_CheckPromoCallbackSuccess(sz_promoResponses.GetEnumerator());
				sz_promoResponses.Clear();
			}
		}

		/// <summary>
		/// Rest Service Handles
		/// </summary>
		private static void HandleCheckPromoServiceSuccess(object sender, Altetia.NetworkREST.RESTServiceEventArgs e)
		{
			// The dequeued head is the key this request was made for, because nothing else
			// dequeues while a request is in flight.
			sz_HandledPromos.Add(sz_PendingPromo.Dequeue().PromoKey);
			CheckPromoService s = e.CastService<CheckPromoService>();
			s.OnSuccess -= HandleCheckPromoServiceSuccess;
			s.OnFailure -= HandleCheckPromoServiceFailure;

			if (s.IsValidResponse)
			{
				sz_promoResponses.Add(s.PromoResponse);
			}

			// Guest and mini-registration errors are saved with their URL, so MarkPromoForRetry
			// can queue the key again.
			if (s.PromoResponse.ErrorCode == CheckPromoService.USER_GUEST_ERROR ||
				s.PromoResponse.ErrorCode == CheckPromoService.USER_MINIREG_ERROR)
			{
				sz_ErroredPromos.Add(new PromoVO(s.PromoResponse.PromoKey, s.PromoResponse.Url));
			}

			s.Dispose();

			// Continues with the next queued key, or delivers the results when none is left.
			ProcessPendingPromo(m_gmt, m_businessUnitId, sz_CheckPromoCallbackSuccess);

		}

		private static void HandleCheckPromoServiceFailure(object sender, Altetia.NetworkREST.RESTServiceEventArgs e)
		{
			// A failed check still counts the key as handled, so it is not tried again without
			// MarkPromoForRetry.
			sz_HandledPromos.Add(sz_PendingPromo.Dequeue().PromoKey);
			CheckPromoService s = e.CastService<CheckPromoService>();
			s.OnSuccess -= HandleCheckPromoServiceSuccess;
			s.OnFailure -= HandleCheckPromoServiceFailure;

			if (s.PromoResponse.ErrorCode == CheckPromoService.USER_GUEST_ERROR ||
				s.PromoResponse.ErrorCode == CheckPromoService.USER_MINIREG_ERROR)
			{
				sz_ErroredPromos.Add(new PromoVO(s.PromoResponse.PromoKey, s.PromoResponse.Url));
			}

			s.Dispose();

			ProcessPendingPromo(m_gmt, m_businessUnitId, sz_CheckPromoCallbackSuccess);

		}

		public static void MarkPromoForRetry()
		{
			for (int i = 0; i < sz_ErroredPromos.Count; i++)
			{
				// The key must leave the handled list first, otherwise AddPotentialPromoKey would
				// reject it; re-adding tracks a launch event again.
				sz_HandledPromos.Remove(sz_ErroredPromos[i].PromoKey);
				PromoUtil.AddPotentialPromoKey(sz_ErroredPromos[i].PromoKey, sz_ErroredPromos[i].Url);
			}

			sz_ErroredPromos.Clear();
		}

		public static void ClearErrorPromos()
		{
			sz_ErroredPromos.Clear();
		}
	}
}
