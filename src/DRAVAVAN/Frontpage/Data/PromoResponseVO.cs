/*
 * Parses a promo response into launch activities and transactions, and stamps each of them with
 * the URL passed to the constructor. The lists start empty, so when ErrorCode is nonzero they stay
 * empty and IsEmpty returns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data 
{
	public class PromoResponseVO : BaseNetDataVO
	{
		private List<PromoLaunchActivityVO> launchActivities;
		private List<PromoTransactionVO> transactions;

		public string PromoKey;
		public string Url;

		public PromoResponseVO(string url)
		{
			launchActivities = new List<PromoLaunchActivityVO>();
			transactions = new List<PromoTransactionVO>();
			this.Url = url;
		}


		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}


		public override void DeserializeProperties() 
		{
			base.DeserializeProperties();

			// The lists are read only when ErrorCode is 0; otherwise they keep their earlier
			// contents, which are empty when the object comes straight from the constructor.
			if(ErrorCode == 0) 
			{
				launchActivities = Serialization.DeserializeListVO<PromoLaunchActivityVO>("launchActivities");
				transactions = Serialization.DeserializeListVO<PromoTransactionVO>("transactions");
			}

			// Each child gets this response's Url, because the child data does not carry one.
			for(int i = 0; i < launchActivities.Count; i++) 
			{
				launchActivities[i].Url = this.Url;
			}

			for(int i = 0; i < transactions.Count; i++) 
			{
				transactions[i].Url = this.Url;
			}
		}


		public IEnumerator<PromoLaunchActivityVO> GetLaunchActivities() 
		{
			return launchActivities.GetEnumerator();
		}


		public IEnumerator<PromoTransactionVO> GetTransactions() 
		{
			return transactions.GetEnumerator();
		}


		public bool IsEmpty()
		{
			return (launchActivities.Count == 0 && transactions.Count == 0);
		}
	}
}
