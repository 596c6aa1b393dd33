/*
 * Maps one feature tile onto public fields: an id, a background image, a default background image,
 * an active flag, an action string and a title.
 */
using System;
using Altetia;
using UnityEngine;
using Altetia.Data;


namespace DRAVAVAN.Frontpage.Data
{
	public class FeatureTileVO : KAbstractDataVO
	{
		/// <summary>
		/// Action values for a tile; this class only stores the action string and never compares it
		/// with these constants.
		/// </summary>
		public const string ACTION_SEARCH = "search";
		public const string ACTION_REDEEM = "redeem";
        public const string ACTION_VIDEOS = "videos";

		public int Id;
		public string BackgroundImage;
        public string DefaultBackgroundImage;
		public bool Active;
		public string Action;
		public string Title;

		#region Serialization
		public FeatureTileVO() : base()
		{
			OptInSerialization();
		}
		
		public override void DeserializeProperties()
		{
			Id = Serialization.DeserializeElement<int>("id");
			BackgroundImage = Serialization.DeserializeElement<string>("backgroundImage");
			DefaultBackgroundImage = Serialization.DeserializeElement<string>("defaultBackgroundImage");
			Action = Serialization.DeserializeElement<string>("action");
			Active = Serialization.DeserializeElement<bool>("active");
			Title = Serialization.DeserializeElement<string>("title");
		}
		
		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
		#endregion
	}
}
