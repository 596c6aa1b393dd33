using System.Security.Cryptography;
using System.Text;

namespace Altetia.Util
{
	public static class MD5Util
	{
		/// <summary>
		/// The MD5 of the bytes as 32 lowercase hex digits, the form the asset manifests store.
		/// </summary>
		public static string MD5HashToHexString(byte[] data)
		{
			byte[] hash;
			using (MD5 md5 = MD5.Create())
			{
				hash = md5.ComputeHash(data ?? new byte[0]);
			}

			StringBuilder builder = new StringBuilder(hash.Length * 2);
			for (int i = 0, icount = hash.Length; i < icount; i++)
			{
				builder.Append(hash[i].ToString("x2"));
			}

			return builder.ToString();
		}
	}
}
