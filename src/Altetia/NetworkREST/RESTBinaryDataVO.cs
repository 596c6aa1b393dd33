/*
 * Value object describing one binary attachment: its key, its bytes, a file name and a MIME type.
 */
namespace Altetia.NetworkREST
{
	public class RESTBinaryDataVO
	{
		public string Key;
		public byte[] Data;
		public string FileName;
		public string MimeType;

		public RESTBinaryDataVO(string _key, byte[] _data, string _fileName, string _mimeType)
		{
			Key = _key;
			Data = _data;
			FileName = _fileName;
			MimeType = _mimeType;
		}
	}
}
