/*
 * Maps one category record onto public fields, including child categories read with this same
 * class, so one pass builds a category tree of any depth. It also converts a hex color string,
 * with a fallback when the color is missing, and orders categories by Text.
 */
using System;
using System.Collections.Generic;
using Altetia;
using UnityEngine;
using Altetia.Util;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
	public class CategoryDataVO : KAbstractDataVO, IComparable
	{
		/// <summary>
		/// Category type strings kept as constants; this class only stores values and never
		/// compares anything against them.
		/// </summary>
		public const string CATEGORY_TYPE_LOTTERY = "lottery";
		public const string CATEGORY_TYPE_ARTICLES = "articles";
		public const string CATEGORY_TYPE_HOROSCOPES = "horoscopes";
		public const string CATEGORY_TYPE_VIDEOS = "videos";

      public int Id;
      public string Text;
      public bool Active;
      public List<CategoryDataVO> Subcategories;
      public Color Color;
      public int Position;
      public string ImgUrl;
      public string Action;
      public int CategoryId;

      #region Serialization
      public CategoryDataVO() : base()
      {
        OptInSerialization();
      }

      public override void DeserializeProperties()
      {
        Id = Serialization.DeserializeElement<int>("id");
        Text = Serialization.DeserializeElement<string>("title");
        Active = Serialization.DeserializeElement<bool>("active");
        // Each child is a CategoryDataVO, so its own DeserializeProperties runs and can fill a
        // further Subcategories level below it.
        Subcategories = Serialization.DeserializeListVO<CategoryDataVO>("subcategory");
        Position = Serialization.DeserializeElement<int>("position");
        ImgUrl = Serialization.DeserializeElement<string>("backgroundImage");
        Action = Serialization.DeserializeElement<string>("action");
        CategoryId = Serialization.DeserializeElement<int>("categoryId");;

        // A null or empty color becomes the string "0x000000" before HexToColor24 converts it, so
        // this call never gets an empty string.
        string hexaDecimalColor = Serialization.DeserializeElement<string>("color");
        Color = ColorUtil.HexToColor24((string.IsNullOrEmpty(hexaDecimalColor)) ? "0x000000" : hexaDecimalColor );
      }

	  /// <summary>
	  /// Orders by Text using the culture-sensitive string.CompareTo, so sorting a
	  /// List&lt;CategoryDataVO&gt; with the default comparer orders categories by title.
	  /// </summary>
	  public int CompareTo(object obj)
	  {
			return Text.CompareTo ((obj as CategoryDataVO).Text);
	  }

      protected override void DisposeSelf()
      {
        base.DisposeSelf();
        
      }
      #endregion
      
	}
}
