/*
 * Parses guided search data from a network response: one GuidedSearchDataVO under "guidedSearch",
 * which holds a contest and a list of search topics. Each nested type opts into serialization in
 * its constructor and maps JSON keys to fields in DeserializeProperties.
 */
using UnityEngine;
using System.Collections.Generic;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data {
	public class SearchNetDataVO : BaseNetDataVO
	{
		public GuidedSearchDataVO GuidedSearchData;

		public SearchNetDataVO() 
		{}


		public override void DeserializeData() 
		{
			GuidedSearchData = Serialization.DeserializeElementVO<GuidedSearchDataVO>("guidedSearch");
		}


		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}
	}
	
	public class GuidedSearchDataVO : KAbstractDataVO
	{
		public List<SearchTopicDataVO> SearchItems;
		public SearchContestVO SearchContest;

		public GuidedSearchDataVO() 
		{
			OptInSerialization();
		}


		public override void DeserializeProperties() 
		{
			SearchContest = Serialization.DeserializeElementVO<SearchContestVO>("contest");
			SearchItems = Serialization.DeserializeListVO<SearchTopicDataVO>("items");
		}
	}

	/// <summary>
	/// One guided search button: a search term plus a label and an image URL, read from
	/// "searchButtonLabel" and "searchButtonImage".
	/// </summary>
	public class SearchTopicDataVO : KAbstractDataVO
	{
		public string SearchTerm;
		public string SearchButtonLbl;
		public string SearchButtonImageURL;

		public SearchTopicDataVO() 
		{
			OptInSerialization();
		}


		public override void DeserializeProperties() 
		{
			SearchTerm = Serialization.DeserializeElement<string>("searchTerm");
			SearchButtonLbl = Serialization.DeserializeElement<string>("searchButtonLabel");
			SearchButtonImageURL = Serialization.DeserializeElement<string>("searchButtonImage");
		}


		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}
	}

	/// <summary>
	/// Contest entry; ImageURL is read from the "imagePath" key.
	/// </summary>
	public class SearchContestVO : KAbstractDataVO
	{
		public int ID;
		public string Title;
		public string ImageURL;

		public SearchContestVO() 
		{
			OptInSerialization();
		}


		public override void DeserializeProperties() 
		{
			ID = Serialization.DeserializeElement<int>("id");
			Title = Serialization.DeserializeElement<string>("title");
			ImageURL = Serialization.DeserializeElement<string>("imagePath");
		}
	}
}
