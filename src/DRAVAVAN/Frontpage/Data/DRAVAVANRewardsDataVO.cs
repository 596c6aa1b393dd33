/*
 * Reads a list of prize records and picks out today's prize and tomorrow's prize.
 * DRAVAVANRewardsDataVO maps a single prize and parses its deadline string into a DateTime.
 * DRAVAVANRewardsDataVOs deserializes the "prizes" list into a private field, then scans that list
 * once to fill its two public slots.
 */
using System;
using System.Collections.Generic;
using Altetia;
using Altetia.Util;
using Altetia.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Data
{
	public class DRAVAVANRewardsDataVO : KAbstractDataVO
	{
		public string Alias;
		public string ProductImageURL;
		public int TokenValue;
		public bool IsTodayPrize;
		public bool IsTomorowPrize;
		public DateTime DeadlineDate;


		#region Serialization
		public DRAVAVANRewardsDataVO()
			: base()
		{
			OptInSerialization();
		}

		public override void DeserializeProperties()
		{
			Alias = Serialization.DeserializeElement<string>("alias");
			ProductImageURL = Serialization.DeserializeElement<string>("productImage");
			TokenValue = Serialization.DeserializeElement<int>("tokenValue");
			IsTodayPrize = Serialization.DeserializeElement<bool>("isTodayPrize");
			IsTomorowPrize = Serialization.DeserializeElement<bool>("isTomorrowPrize");
			// Convert.ToDateTime parses the string with the current culture. A null string yields
			// DateTime.MinValue, and an unparseable one throws FormatException.
			DeadlineDate = Convert.ToDateTime(Serialization.DeserializeElement<string>("entryDeadlineDate"));
			base.DeserializeProperties();
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
		
		#endregion 
	}

	public class DRAVAVANRewardsDataVOs : BaseNetDataVO
	{
		public DRAVAVANRewardsDataVO DRAVAVANRewardsTodayDataVO;
		public DRAVAVANRewardsDataVO DRAVAVANRewardsTomorrowDataVO;
		
		private List<DRAVAVANRewardsDataVO> m_DRAVAVANRewardsDataVOs;
		
		#region Serialization
		public DRAVAVANRewardsDataVOs()
			: base()
		{
			OptInSerialization();
		}
		
		public override void DeserializeProperties()
		{
			m_DRAVAVANRewardsDataVOs = Serialization.DeserializeListVO<DRAVAVANRewardsDataVO>("prizes");

			// Because of the else-if, an item flagged as both today and tomorrow fills only the
			// today slot. When several items are flagged for today, the last one in list order
			// wins, since the loop never breaks. A slot with no matching item keeps its earlier
			// value, which is null on a new instance.
			for (int indexCounter = 0; indexCounter < m_DRAVAVANRewardsDataVOs.Count; indexCounter++) 
			{
				if(m_DRAVAVANRewardsDataVOs[indexCounter].IsTodayPrize)
				{
					DRAVAVANRewardsTodayDataVO = m_DRAVAVANRewardsDataVOs[indexCounter];
				}
				else if(m_DRAVAVANRewardsDataVOs[indexCounter].IsTomorowPrize)
				{
					DRAVAVANRewardsTomorrowDataVO = m_DRAVAVANRewardsDataVOs[indexCounter];
				}
			}

			base.DeserializeProperties();
		}
		
		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
		
		#endregion 
	}
}
