/*
 * Holds sunrise and sunset times as display text plus a copy key, all filled from serialized
 * elements in DeserializeProperties; it has no derived values and disposes only through the base
 * class.
 */
using Altetia.Util;
using UnityEngine;
using Altetia.Data;
using Altetia.Core;


namespace DRAVAVAN.Frontpage.Data
{
	public class SunriseDataVO : KAbstractDataVO
	{

		public string CopyKey;
		public string SunRise;
		public string SunSet;
		
		public SunriseDataVO()
		{
			OptInSerialization();
		}


		public override void DeserializeProperties()
		{

			CopyKey = Serialization.DeserializeElement<string>("copyKey");
			SunRise=Serialization.DeserializeElement<string>("riseAsText");
			SunSet=Serialization.DeserializeElement<string>("setAsText");

		}

		protected override void DisposeSelf()
		{

			base.DisposeSelf();
		}
	}
}
