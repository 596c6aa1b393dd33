/*
 * Serializable record of one REST response, holding its success flag, text and byte payloads,
 * headers and error text, used as the entries of the JSON response cache. SerializeProperties and
 * DeserializeProperties must write and read the same element names for cached files to load back.
 * ToString gives a log summary that shows the byte payload's length rather than its contents.
 */
namespace Altetia.NetworkREST
{
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;
    using Altetia.Core;
	using Altetia.Data;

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
			// Bytes are stored as base64 text, so any payload round-trips; a null payload stays null.
			Serialization.SerializeElement("ResponseBytePayload", ResponseBytePayload == null ? null : System.Convert.ToBase64String(ResponseBytePayload));
			Serialization.SerializeDictionary<string>("ResponseHeaders", ResponseHeaders);
			Serialization.SerializeElement("ResponseError", ResponseError);
		}
		
		public override void DeserializeProperties()
		{
			base.DeserializeProperties();
			
			// Each name read here must match the one written in SerializeProperties; renaming it
			// on one side breaks the round trip for that field.
			IsSuccess = Serialization.DeserializeElement<bool>("IsSuccess");
			ResponseTextPayload = Serialization.DeserializeElement<string>("ResponseTextPayload");
			// Inverse of the base64 encoding above.
			string bytePayload = Serialization.DeserializeElement<string>("ResponseBytePayload");
			ResponseBytePayload = bytePayload == null ? null : System.Convert.FromBase64String(bytePayload);
			ResponseHeaders = Serialization.DeserializeDictionary<string>("ResponseHeaders");
			ResponseError = Serialization.DeserializeElement<string>("ResponseError");
		}
		
		public override string ToString()
		{
			// A null byte payload is reported as length 0, the same as an empty one; the headers
			// print through the dictionary's ToString, which gives its type name rather than its
			// contents.
			return string.Format("[RESTResponseVO: IsSuccess={0}, ResponseTextPayload={1}, ResponseBytePayloadLength={2}, ResponseHeaders={3}, ResponseError={4}]", 
								IsSuccess, ResponseTextPayload, ResponseBytePayload == null ? 0 : ResponseBytePayload.Length, ResponseHeaders, ResponseError);
		}
	}
}
