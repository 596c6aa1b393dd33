using System;
using System.Security.Cryptography;
using System.Text;

namespace Altetia.Security.Crypto
{
	/// <summary>
	/// AES for the local storage files. The key is the SHA-256 of a key string; each encryption
	/// uses a fresh random IV, stored in front of the cipher text.
	/// </summary>
	public static class AESHasher
	{
		#region Variables
		private const int IV_LENGTH = 16;
		#endregion

		#region PUBLIC METHODS
		public static byte[] GetHashKey(string _key)
		{
			using (SHA256 sha = SHA256.Create())
			{
				return sha.ComputeHash(Encoding.UTF8.GetBytes(_key ?? string.Empty));
			}
		}

		public static byte[] Encrypt(byte[] _key, byte[] _data)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = _key;
				aes.GenerateIV();

				byte[] cipher = aes.EncryptCbc(_data, aes.IV, PaddingMode.PKCS7);
				byte[] result = new byte[IV_LENGTH + cipher.Length];
				Buffer.BlockCopy(aes.IV, 0, result, 0, IV_LENGTH);
				Buffer.BlockCopy(cipher, 0, result, IV_LENGTH, cipher.Length);
				return result;
			}
		}

		/// <summary>
		/// Throws a CryptographicException for data that was not made by Encrypt with this key.
		/// </summary>
		public static byte[] Decrypt(byte[] _key, byte[] _data)
		{
			if (_data == null || _data.Length < IV_LENGTH)
			{
				throw new CryptographicException("AES data is too short to hold an IV.");
			}

			using (Aes aes = Aes.Create())
			{
				aes.Key = _key;

				byte[] iv = new byte[IV_LENGTH];
				Buffer.BlockCopy(_data, 0, iv, 0, IV_LENGTH);
				return aes.DecryptCbc(new ReadOnlySpan<byte>(_data, IV_LENGTH, _data.Length - IV_LENGTH), iv, PaddingMode.PKCS7);
			}
		}
		#endregion
	}
}
