/*
 * Maps one home tile onto public fields, with two fallbacks: a missing category id becomes "0",
 * and a missing color becomes "0x000000" before hex conversion.
 */
using System;
using Altetia;
using UnityEngine;
using Altetia.Data;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.Data
{
	public class HomeTileDataVO : KAbstractDataVO
	{
		public int Id;
		public string BackgroundImage;
		public string Text;
		public string Action;
		public string CategoryId;
        public Color Color;

		#region Serialization
		public HomeTileDataVO() : base()
		{
			OptInSerialization();
		}

		public override void DeserializeProperties()
		{
			Id = Serialization.DeserializeElement<int>("id");

			BackgroundImage = Serialization.DeserializeElement<string>("backgroundImage");
			Text = Serialization.DeserializeElement<string>("title");
			Action = Serialization.DeserializeElement<string>("action");
			CategoryId = Serialization.DeserializeElement<string>("categoryId");
            // CategoryId stays a string, but a null or empty value is replaced with "0", so after
            // this line it is never empty; a value such as "12" passes through unchanged.
            CategoryId = string.IsNullOrEmpty(CategoryId) ? "0" : CategoryId;

            string hexaDecimalColor = Serialization.DeserializeElement<string>("color");
            Color = ColorUtil.HexToColor24((string.IsNullOrEmpty(hexaDecimalColor)) ? "0x000000" : hexaDecimalColor );
        }

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
		#endregion

	}
}
