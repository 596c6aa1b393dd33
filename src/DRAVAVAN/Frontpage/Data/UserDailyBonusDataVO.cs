/*
 * Holds the daily bonus state read from serialized data: the count of consecutive days, whether a
 * bonus is available, and its amount.
 */
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data {
	public class UserDailyBonusDataVO : KAbstractDataVO
	{
        public int ConsecutiveDays;
        public bool IsBonusAvailable;
        public int BonusAmount;

		public UserDailyBonusDataVO() 
		{
			OptInSerialization();
		}


		public override void DeserializeProperties() 
		{
			ConsecutiveDays = Serialization.DeserializeElement<int>("consecutiveDays");
			IsBonusAvailable = Serialization.DeserializeElement<bool>("bonusAvailable");
			BonusAmount = Serialization.DeserializeElement<int>("bonusAmount");
		}
	}
}
