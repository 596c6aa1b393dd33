/*
 * Holds one guided-search term and its reward value, read after base deserialization.
 * ContentDataVO collects these terms from its "searchTerms" key.
 */
using Altetia;
using UnityEngine;
using Altetia.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Data
{
	public class ContentSearchTermsDataVO : KAbstractDataVO
	{
		public string SearchTerm;
		public int RewardValue;
		#region Serialization
		public ContentSearchTermsDataVO()
			: base()
		{
			OptInSerialization();
		}
		
		public override void DeserializeProperties()
		{
			base.DeserializeProperties();
			
			SearchTerm = Serialization.DeserializeElement<string>("searchTerm");
			RewardValue = Serialization.DeserializeElement<int>("rewardValue");
			
		}
		#endregion
	}
}
