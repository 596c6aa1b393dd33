namespace Altetia.NetworkREST
{
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;
    using Altetia.Core;
	using Altetia.Data;

	/// <summary>
	/// Result of a service call; it is serialized so it can be written to the response cache.
	/// </summary>
	public class RESTResponseVO : KAbstractDataVO 
	{
		public bool IsSuccess;
		public string ResponseTextPayload;
		public byte[] ResponseBytePayload;
		public Dictionary<string, string> ResponseHeaders;
		public string ResponseError;
		
		public RESTResponseVO()
		{
			OptInSerialization();
		}

		public override void SerializeProperties()
		{
			base.SerializeProperties();
			
			Serialization.SerializeElement("IsSuccess", IsSuccess);
			Serialization.SerializeElement("ResponseTextPayload", ResponseTextPayload);
			// Bytes are stored as UTF-8 text, so payloads that are not valid UTF-8 do not
			// round-trip exactly; a null payload throws here.
			Serialization.SerializeElement("ResponseBytePayload", System.Text.Encoding.UTF8.GetString(ResponseBytePayload));
			Serialization.SerializeDictionary<string>("ResponseHeaders", ResponseHeaders);
			Serialization.SerializeElement("ResponseError", ResponseError);
		}
		
		public override void DeserializeProperties()
		{
			base.DeserializeProperties();
			
			IsSuccess = Serialization.DeserializeElement<bool>("IsSuccess");
			ResponseTextPayload = Serialization.DeserializeElement<string>("ResponseTextPayload");
			// Inverse of the UTF-8 encoding above; the restored bytes are only equal to the
			// originals when they were valid UTF-8.
			ResponseBytePayload = System.Text.Encoding.UTF8.GetBytes(Serialization.DeserializeElement<string>("ResponseBytePayload"));
			ResponseHeaders = Serialization.DeserializeDictionary<string>("ResponseHeaders");
			ResponseError = Serialization.DeserializeElement<string>("ResponseError");
		}
		
		public override string ToString()
		{
			return string.Format("[RESTResponseVO: IsSuccess={0}, ResponseTextPayload={1}, ResponseBytePayloadLength={2}, ResponseHeaders={3}, ResponseError={4}]", 
								IsSuccess, ResponseTextPayload, ResponseBytePayload.Length, ResponseHeaders, ResponseError);
		}
	}
}
