/*
 * Maps one headline category: ids, title, alias, selection and recommendation flags, and a color
 * converted from hex with a fallback. Headlines are ordered by Title.
 */
using System;
using Altetia;
using Altetia.Data;
using UnityEngine;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.Data
{
	public class HeadlineDataVO : KAbstractDataVO, IComparable
	{
        public int Id;
        public int FeedId;
        public string Title;
        public string Alias;
        public bool IsSelected;
        public bool IsRecommeneded;
        public Color Color;

		#region Serialization
		public HeadlineDataVO() : base()
		{
			OptInSerialization();
		}
		
		public override void DeserializeProperties()
		{
            Id = Serialization.DeserializeElement<int>("id");
            FeedId = Serialization.DeserializeElement<int>("feedId");
            Title = Serialization.DeserializeElement<string>("title");
            Alias = Serialization.DeserializeElement<string>("alias");
            IsSelected = Serialization.DeserializeElement<bool>("isSelected");
            // The field is spelled IsRecommeneded while the key is "isRecommended"; renaming one
            // does not rename the other.
            IsRecommeneded = Serialization.DeserializeElement<bool>("isRecommended");
            
            // A null or empty color becomes "0x000000" before HexToColor24 converts it.
            string hexaDecimalColor = Serialization.DeserializeElement<string>("color");
            Color = ColorUtil.HexToColor24((string.IsNullOrEmpty(hexaDecimalColor)) ? "0x000000" : hexaDecimalColor );
		}

	  /// <summary>
	  /// Compares Title with the culture-sensitive string.CompareTo, so sorting a list of headlines
	  /// orders them by title.
	  /// </summary>
	  public int CompareTo(object obj)
	  {
			return Title.CompareTo ((obj as HeadlineDataVO).Title);
	  }

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
			
		}
		#endregion
	}
}
