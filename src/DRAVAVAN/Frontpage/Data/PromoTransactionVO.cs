/*
 * One promo transaction: a type read from "transactionType" and a dictionary read from
 * "responseData". The getters read a token award and header, body and button copy from that
 * dictionary. The Is checks compare the type against two fixed strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data 
{
	public class PromoTransactionVO : KAbstractDataVO
	{
		private string Type;
		private Dictionary<string, object> parameters;

		public string PromoKey;
		public string Url;

		private readonly string TYPE_CONTEST = "dravavan_contest";
		private readonly string TYPE_TOKENS = "dravavan_tokens";

		public PromoTransactionVO()
		{
			OptInSerialization();
			Type = string.Empty;
			parameters = new Dictionary<string, object>();
		}


		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}


		public override void DeserializeProperties() 
		{ 
			Type = Serialization.DeserializeElement<string>("transactionType");
			parameters = Serialization.DeserializeDictionary<object>("responseData");
		}


		public string GetPromoType()
		{
			return Type;
		}


		public bool IsTransactionContest()
		{
			return Type == TYPE_CONTEST;
		}


		public bool IsTransactionToken()
		{
			return Type == TYPE_TOKENS;
		}


		/// <summary>
		/// Returns 0 when "tokens" is absent. Otherwise the stored value's ToString is passed to
		/// int.Parse, so "25" gives 25 and non-integer text throws FormatException.
		/// </summary>
		public int GetTokenAward()
		{
			return parameters.ContainsKey("tokens") ? int.Parse(parameters["tokens"].ToString()) : 0;
		}


		/// <summary>
		/// Each copy getter returns its stored value as text, or an empty string when its key is
		/// missing.
		/// </summary>
		public string GetHeaderCopy()
		{
			return parameters.ContainsKey("CP_PROMO_HDR") ? parameters["CP_PROMO_HDR"].ToString() : string.Empty;
		}


		public string GetBodyCopy()
		{
			return parameters.ContainsKey("CP_PROMO_BDY") ? parameters["CP_PROMO_BDY"].ToString() : string.Empty;
		}


		public string GetButtonCopy()
		{
			return parameters.ContainsKey("CP_PROMO_BTN") ? parameters["CP_PROMO_BTN"].ToString() : string.Empty;
		}
	}
}
