/*
 * Holds the level table read from "info"; each entry is a name and a token amount.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data {
	public class UserLevelingVO : KAbstractDataVO
	{
		public List<UserLevelingInfoVO> LevelInfo;

		public UserLevelingVO() 
		{
			OptInSerialization();
		}


		public override void DeserializeProperties() 
		{
			// Sorted ascending by TokenAmount after reading. OrderBy is stable, so entries with
			// equal amounts keep their order. Example: amounts 500, 0, 100 become 0, 100, 500.
			LevelInfo = Serialization.DeserializeListVO<UserLevelingInfoVO>("info").OrderBy(o => o.TokenAmount).ToList();
		}
	}

	public class UserLevelingInfoVO : KAbstractDataVO
	{
		public string NameID;
		public long TokenAmount;

		public UserLevelingInfoVO() 
		{
			OptInSerialization();
		}


		public override void DeserializeProperties() 
		{
			NameID = Serialization.DeserializeElement<string>("name");
			TokenAmount = Serialization.DeserializeElement<long>("tokenAmount");
		}
	}
}
