/*
 * Holds the user's segment code, read from the "code" key.
 */
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data {
	public class UserSegmentVO : KAbstractDataVO
	{
        public string Code;

		public UserSegmentVO() 
		{
			OptInSerialization();
		}


		public override void DeserializeProperties() 
		{
			Code = Serialization.DeserializeElement<string>("code");
		}
	}
}
