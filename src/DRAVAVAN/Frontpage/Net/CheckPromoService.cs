/*
 * Asks the promo endpoint whether a promo key is valid for a business unit. It sends the key, the
 * unit id and gmt, plus a deeplink when the four-argument constructor is used.
 * ValidateResponseData parses the reply into a PromoResponseVO and stamps it with the key and URL.
 * It also opens a user gate for the guest and mini-registration error codes and tracks failures.
 * After validation, IsValidResponse and PromoResponse hold the outcome for the caller.
 */
using UnityEngine;
using System;
using DRAVAVAN.Common.Promo;

namespace DRAVAVAN.Frontpage.Net {
	public class  CheckPromoService : BaseFrontpageService
	{
		/// <summary>
		/// Typed as the base class so it can be passed by ref to ValidateBaseNetDataVO;
		/// PromoResponse casts it back to PromoResponseVO.
		/// </summary>
		private Data.BaseNetDataVO m_promoResponse;

		public readonly static int USER_GUEST_ERROR = 206;
		public readonly static int USER_MINIREG_ERROR = 207;

		public bool IsValidResponse;
		public string PromoKey;

		public CheckPromoService( string _promoKey, int _businessUnitId, string _gmt) : base()
		{
			IsValidResponse = false;

			URL = "http://promo.frontpage.example/api/1.0/app/check-promo";
			// Created with the key up front, so PromoResponse is not null before a reply arrives.
			m_promoResponse = new Data.PromoResponseVO(_promoKey);

			PromoKey = _promoKey;

			AddParam("promo-key", 		Uri.EscapeDataString( _promoKey ) );
			AddParam("businessUnitId", 	Uri.EscapeDataString( _businessUnitId.ToString() ) );
			AddParam("gmt", 			_gmt);
		}

		/// <summary>
		/// Chains to the three-argument constructor first, so deeplink is added after the other
		/// three parameters.
		/// </summary>
		public CheckPromoService( string _promoKey, int _businessUnitId, string _gmt, string _deeplink ) : this(_promoKey, _businessUnitId, _gmt)
		{			
		    AddParam("deeplink", 		Uri.EscapeDataString( _deeplink ) );
		}

		public Data.PromoResponseVO PromoResponse { get { return m_promoResponse as Data.PromoResponseVO; } }

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}

		protected override bool ValidateResponseData()
		{
			// The key and URL are set on the object after validation, so what PromoResponse
			// returns carries the requested key and the endpoint it came from.
			IsValidResponse = ValidateBaseNetDataVO( ref m_promoResponse);

			(m_promoResponse as Data.PromoResponseVO).PromoKey = PromoKey;
			(m_promoResponse as Data.PromoResponseVO).Url = URL;

			// Codes 206 and 207 each open a gate whose callback marks the promo for retry; this
			// happens whether or not validation succeeded.
			if(m_promoResponse.ErrorCode == USER_GUEST_ERROR){
				Data.Content.AppContent.Instance.UserUtil.ShowUserGate(delegate{
					PromoUtil.MarkPromoForRetry();
				}, 3, false, "CP_GATE_PROMO_HDR", "CP_GATE_PROMO_BDY", 3, "CP_GATE_PROMO_HDR", "CP_GATE_PROMO_BDY");
			}else if(m_promoResponse.ErrorCode == USER_MINIREG_ERROR){
				Data.Content.AppContent.Instance.UserUtil.ShowUserGate(delegate{
					PromoUtil.MarkPromoForRetry();
				}, 1, false, "CP_GATE_PROMO_CONTEST_HDR", "CP_GATE_PROMO_CONTEST_BDY", 1, "CP_GATE_PROMO_CONTEST_HDR", "CP_GATE_PROMO_CONTEST_BDY");
			}

			if(!IsValidResponse)
			{
				Data.Content.AppContent.Instance.TrackingManager.TrackPromoOnFail( URL, m_promoResponse.ErrorDescription, string.Empty, string.Empty);
			}

			return IsValidResponse;
		}

		protected override void OverridePopulateSuccessData()
		{
			m_ResponseTextPayload = "{\"errorCode\": 0,\"errorDescription\": \"OK\",\"launchActivities\": [{\"type\": \"deeplink\",\"params\": {\"location\": \"horoscope\"}}, {\"type\": \"deeplink\",\"params\": {\"location\": \"lottery\"}}, {\"type\": \"deeplink\",\"params\": {\"location\": \"videos\"}}]}";

			IsValidResponse = ValidateBaseNetDataVO( ref m_promoResponse );
		}
	}
}
