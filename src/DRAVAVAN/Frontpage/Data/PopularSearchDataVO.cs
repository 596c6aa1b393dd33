/*
 * Holds the popular search terms from a network response; each term is read from its "title"
 * field.
 */
using UnityEngine;
using System.Collections.Generic;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data {
	public class PopularSearchDataVO : BaseNetDataVO
	{
		public List<PopularSearchTermVO> SearchTerms;

		public PopularSearchDataVO() 
		{
			this.SearchTerms = new List<PopularSearchTermVO>();
		}


		public override void DeserializeData() 
		{
			// Replaces the empty list made in the constructor with the list read from "terms".
			this.SearchTerms = Serialization.DeserializeListVO<PopularSearchTermVO>("terms");
		}


		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}
	}

	public class PopularSearchTermVO : KAbstractDataVO
	{
		public string Term;

		public PopularSearchTermVO()
		{
			OptInSerialization();
		}


		public override void DeserializeProperties() 
		{
			Term = Serialization.DeserializeElement<string>("title");
		}
	}
}
