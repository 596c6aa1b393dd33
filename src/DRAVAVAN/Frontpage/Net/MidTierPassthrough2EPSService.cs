/*
 * Sends a serialized MaidDataVO to the mid-tier passthrough endpoint as a JSON POST carrying the
 * given access token. The payload is zero-padded to a power-of-two length and encrypted with
 * Twofish in CBC mode under a random IV. That IV is prefixed, the result is base64-encoded twice
 * and placed in the Content field. ValidateResponseData logs the response text and accepts it
 * without parsing.
 */
using System;
using System.Text;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.NetworkREST;
using Altetia.Cache;
using Altetia.Util;
using UnityEngine;
using LibMcr;

namespace DRAVAVAN.Frontpage.Net
{
	public class MidTierPassthrough2EPSService : BaseFrontpageService
	{
		public MidTierPassthrough2EPSService(string accessToken, MaidDataVO vo)
		{
			URL = AppContent.Instance.MidTierEnvironment + "/content/passthrough";
			RequestMethod = RESTRequestMethod.POST;

			AddRequestHeader("Content-Type", "application/json");
			AddRequestHeader("Access-Token",accessToken);

			string payload = vo.Serialization.SerializeToJSONString();
            FPLogger.Log("payload: " + payload, "#0080ff");
			StringBuilder posting = new StringBuilder();
			posting.Append("{\"ArticleId\": \"");
			posting.Append(AppContent.Instance.AppData.Config.MidTierArticleId);
			posting.Append("\", \"Content\": \"");
			// Encrypt returns base64 text, which holds no quote or backslash, so it can sit inside
			// the hand-built JSON string unescaped.
			posting.Append(Encrypt(payload));
			posting.Append("\"}");
            FPLogger.Log("Posting to EPS: " + posting.ToString(), "#0080ff");

            AddRawPostData( Encoding.UTF8.GetBytes( posting.ToString() ) );
		}

		/// <summary>
		/// Returns 2 raised to the bit length of number, always greater than number: 5 (101) gives
		/// 8, 8 (1000) gives 16, and 0 or a negative gives 1.
		/// </summary>
		public int NextPowerOf2(int number)
		{
			int exponent = 0;

			while (number > 0) {
				exponent++;
				number >>= 1;
			}

			return (int)Math.Pow(2, exponent);
		}

		private string Encrypt (string payload)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(payload);
			// New arrays are zero-filled, so the tail past the payload is zeros; a 20-byte payload
			// goes into a 32-byte buffer.
			byte[] buffer = new byte[NextPowerOf2(bytes.Length)];
			Array.Copy(bytes, buffer, bytes.Length);
			bytes = buffer;

			TwofishManaged alg = new TwofishManaged();         

			// The 32 hex digits give a 16-byte array that only sizes the IV; GetBytes then
			// overwrites it with random bytes.
			var iv = ParseBytes ("00000000000000000000000000000000");

			var rnd = new RNGCryptoServiceProvider ();
			rnd.GetBytes(iv);

			alg.KeySize = 128;
			alg.Padding = PaddingMode.Zeros;
			alg.Mode = System.Security.Cryptography.CipherMode.CBC;
			alg.Key = Encoding.UTF8.GetBytes("TWOFISH_KEY_PLACEHOLDER_32_CHARS");
			alg.IV = iv;            

			ICryptoTransform cipher = alg.CreateEncryptor();
			// Encrypts in place; TransformBlock works on whole 16-byte blocks, which a
			// power-of-two buffer of 16 bytes or more supplies.
			cipher.TransformBlock(bytes, 0, bytes.Length, bytes, 0);

			// IV bytes are written first, then the ciphertext, so the IV leads the output.
			StringBuilder hex = new StringBuilder( (iv.Length + bytes.Length) * 2);
			string delim = string.Empty;
			foreach (byte b in iv)
			{
				hex.Append(delim);
				hex.AppendFormat("{0:x2}", b);
				delim = "-";
			}
			foreach (byte b in bytes)
			{
				hex.Append(delim);
				hex.AppendFormat("{0:x2}", b);
			}

			string hexstr = hex.ToString();

			// Splitting on dashes and parsing each hex pair restores the bytes, IV then
			// ciphertext, which are base64-encoded; that text is UTF-8 encoded and base64-encoded
			// once more.
			string hexstr2 = Convert.ToBase64String( hexstr.Split( new char[] { '-' } )
													         .Select( s => Convert.ToByte(s, 16) )
													         .ToArray());

			var bytes2 = Encoding.UTF8.GetBytes (hexstr2);
			return Convert.ToBase64String (bytes2);
		}

		protected override bool ValidateResponseData()
		{
			FPLogger.Log("EPS response: " + m_ResponseTextPayload, "#0080ff");
			// Always returns true; the response text is logged but not parsed.
			return true;
		}


		private static string Base64Encode(string plainText) {
			var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
			return System.Convert.ToBase64String(plainTextBytes);
		}

		/// <summary>
		/// Reads two hex digits per output byte, using the invariant culture.
		/// </summary>
		private byte[] ParseBytes (string hex)
		{
			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < hex.Length; i+=2)
				bytes[i / 2] = byte.Parse (hex.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);

			return bytes;
		}

		/// <summary>
		/// Appends decimal values with no separator, so {1, 23} and {12, 3} both print "123".
		/// </summary>
		private string DisplayArr (byte[] array)
		{
			StringBuilder sb = new StringBuilder ();

			foreach (byte b in array) {
				sb.Append (b);
			}

			return sb.ToString ();
		}
	}
}
