/*
 * One promo launch activity: a type string and a parameters dictionary read from "params". Url is
 * not read from the data; PromoResponseVO fills it in after parsing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data 
{
	public class PromoLaunchActivityVO : KAbstractDataVO
	{
		public string Type;
		private Dictionary<string, object> parameters;

		public string PromoKey;
		public string Url;

		public PromoLaunchActivityVO()
		{
			OptInSerialization();
			Type = string.Empty;
			parameters = new Dictionary<string, object>();
		}


		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}


		public string GetPromoType()
		{
			return Type;
		}


		public override void DeserializeProperties() 
		{ 
			Type = Serialization.DeserializeElement<string>("type");
			parameters = Serialization.DeserializeDictionary<object>("params");
		}


		public bool IsLocation()
		{
			return parameters.ContainsKey("location");
		}


		/// <summary>
		/// Returns the "location" parameter as text through ToString, or an empty string when the
		/// key is absent; IsLocation tests the same key.
		/// </summary>
		public string GetLocation()
		{
			return parameters.ContainsKey("location") ? parameters["location"].ToString() : string.Empty;
		}
	}
}
