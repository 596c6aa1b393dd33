/*
 * Builds, sends and caches REST requests for the frontpage client on top of RESTService. Each
 * instance takes a request id and identity and platform headers, and it adds a hashed verifier
 * param when launch data turns on request encryption. Before validation, response text passes
 * through DecryptResponse. Subclasses override ValidateResponseData and call
 * ValidateBaseNetDataVO, which parses into a VO, handles maintenance and error codes, and stores
 * good results in the shared CachedServerData under a key made from the URL and params.
 * CallService tries a cached VO first, then cached raw text, and only then clears the entry and
 * hands itself to RestManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Altetia.NetworkREST;
using System.Security.Cryptography;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Constants;

namespace DRAVAVAN.Frontpage.Net
{
	public class BaseFrontpageService : RESTService
	{
		protected const string REQUEST_ID_KEY = "requestId";
		/// <summary>
		/// Counter shared by every instance, so the first service built gets id 0, the next 1, and
		/// so on.
		/// </summary>
		private static long REQUEST_ID = 0;

		/// <summary>
		/// This instance's id is sent as the requestId param and mixed into the verifier.
		/// GenerateURLCacheKey leaves it out so that equal requests share one cache entry.
		/// </summary>
		private long m_RequestID;
		public bool useDecrypt;
		/// <summary>
		/// An empty value means the key is not built yet. Once built it never changes, so params
		/// must be added before the first GetURLKey call.
		/// </summary>
		private string urlCacheKey;

		public BaseFrontpageService()
		{
			RequestMethod = RESTRequestMethod.GET;
			ShouldUseCacheBusting = true;
			TimeoutSeconds = 20f;

			m_RequestID = REQUEST_ID;
			++REQUEST_ID;

			this.urlCacheKey = string.Empty;

			// The UID header goes out only when user data exists and its UID is non-empty.
			if (AppContent.Instance.UserData != null)
			{
				if (!string.IsNullOrEmpty(AppContent.Instance.UserData.UID))
				{
					Debug.Log(this + " - UID: " + AppContent.Instance.UserData.UID);

					AddRequestHeader("X-dravavan-uid", AppContent.Instance.UserData.UID);
				}
			}
			AddRequestHeader("serverVersion", "1.0");
			AddRequestHeader("X-dravavan-platform", "FRONTPAGEANDROID");
			
			if (AppContent.Instance.UserData != null)
			{
				AddRequestHeader("X-dravavan-ua",AppContent.Instance.UserData.DefaultUserAgent);
			}


			AddParam(REQUEST_ID_KEY, m_RequestID);

			if (AppContent.Instance.AppData != null)
			{
				if (AppContent.Instance.AppData.Launch != null)
				{
					// The verifier is added only when app data, launch data and the
					// RESTRequestEncryption flag are all present and set.
					if (AppContent.Instance.AppData.Launch.RESTRequestEncryption)
					{
						string tmpUid = string.Empty;
						if (AppContent.Instance.UserData != null)
						{
							if (!string.IsNullOrEmpty(AppContent.Instance.UserData.UID))
							{
								tmpUid = AppContent.Instance.UserData.UID;
							}
						}

						// The hashed text is UID, request id and a fixed suffix joined by colons.
						// With no UID, request 5 hashes text starting ":5:".
						string verifier = CalculateMD5Hash(tmpUid + ":" + m_RequestID + ":VERIFIER_SALT_PLACEHOLDER");
						AddParam("verifier", verifier);
					}
				}
			}
		}

		/// <summary>
		/// Encrypts the UTF-8 bytes with Encrypt_ECB and writes each output byte as two lowercase
		/// hex digits, so 16 bytes give 32 characters.
		/// </summary>
		protected string GetEncrytedParam(string param)
		{

			byte[] encryptedParamBytes = System.Text.Encoding.UTF8.GetBytes(param);
			byte[] encryptedParam = ServerConstants.ENCRYPTION_SERVER_DECRYPT.Encrypt_ECB(encryptedParamBytes);

			StringBuilder sb = new StringBuilder(encryptedParam.Length * 2);

			foreach (byte b in encryptedParam)
			{
				sb.AppendFormat("{0:x2}", b);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Hashes the ASCII bytes of the input and returns uppercase hex, 32 characters for MD5's
		/// 16 bytes. Encoding.ASCII turns non-ASCII characters into '?' before hashing.
		/// </summary>
		private string CalculateMD5Hash(string _input)
		{
			MD5 md5 = System.Security.Cryptography.MD5.Create();
			byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(_input);
			byte[] hash = md5.ComputeHash(inputBytes);
			
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < hash.Length; i++)
			{
				sb.Append(hash[i].ToString("X2"));
			}
			
			return sb.ToString();
		}

		/// <summary>
		/// Decrypts only when useDecrypt is set and launch data has RESTResponseEncryption on.
		/// Otherwise the input comes back unchanged.
		/// </summary>
		protected virtual string DecryptResponse(string _input)
		{
			string tempInput = _input;
			if (this.useDecrypt)
			{
				if (AppContent.Instance.AppData != null)
				{
					if (AppContent.Instance.AppData.Launch != null)
					{
						if (AppContent.Instance.AppData.Launch.RESTResponseEncryption)
						{
							// Pad base64 string to a multiple of four characters.
							if (tempInput.Length % 4 != 0)
							{
								// Base64 needs a length that is a multiple of four, so a
								// 10-character input gets two '=' to reach 12.
								tempInput = tempInput.PadRight(tempInput.Length + 4 - tempInput.Length % 4, '=');
							}
							byte[] decodededBytes = Convert.FromBase64String(tempInput);
							
							byte[] output = ServerConstants.ENCRYPTION_SERVER_DECRYPT.Decrypt_ECB(decodededBytes);
							string str = System.Text.Encoding.UTF8.GetString(output);
						
							tempInput = str;
						}
					}
				}
			}

			return tempInput;
		}

		/// <summary>
		/// Swaps the payload for its decrypted text before base validation, so subclass validators
		/// and the cache see plain JSON.
		/// </summary>
		protected override bool PreValidateResponseData ()
		{
			m_ResponseTextPayload = DecryptResponse(m_ResponseTextPayload);
			return base.PreValidateResponseData();
		}

		protected override void PreResponseFailureHook ()
		{
			// A 404 shows a fatal dialog with restart and quit. Otherwise, if the server message
			// names an unknown host, it shows a restart-only dialog. The error log and base hook
			// run in every case.
			if (m_StatusCode == 404)
			{
				// User has lost connection to network. Can not connect to our servers or the API address has returned bad results.
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create()
				                                    .AddHeader("PRECOMPILED_CP_404_HEADER")
				                                    .AddMessage("PRECOMPILED_CP_404_BODY")
				                                    .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
				                                    .AddButton("CP_BTN_QUIT", AppContent.Instance.QuitApplication)
				                                    .AddErrorDetails("404 Error Detected")
				                                    .AddErrorURL(m_InternalURL));
			}
			else if (m_ServerMessage.IndexOf("java.net.UnknownHostException") != -1)
			{
				// User has lost connection to network. Can not connect to our servers or the API address has returned bad results.
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create()
				                                    .AddHeader("PRECOMPILED_CP_NO_CONNECTION_HEADER")
				                                    .AddMessage("PRECOMPILED_CP_NO_CONNECTION_BODY")
				                                    .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
				                                    .AddErrorDetails("OS Level No Connection")
				                                    .AddErrorURL(m_InternalURL));
			}

			AppContent.Instance.UserUtil.LogServiceError(m_InternalURL);

			base.PreResponseFailureHook ();
		}

		/// <summary>
		/// Expiry is read as seconds since the Unix epoch. With expiry 1000 and now 1001, age is
		/// -1, so it has expired; when the two are equal it has not.
		/// </summary>
		private bool HasExpired(long expiry)
		{
			int currentTime = ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);

			// Expiry is in seconds.
			int age = (int)expiry - currentTime;
			return age < 0;
		}

		/// <summary>
		/// Joins the URL and each param except the cache buster and requestId, with "?" before the
		/// first kept param and "&amp;" after. For example, categoryId=3 and offset=0 give
		/// URL?categoryId=3&amp;offset=0, in the order Params enumerates.
		/// </summary>
		private void GenerateURLCacheKey()
		{
			StringBuilder sb = new StringBuilder();

			// Base URL
			sb.Append(URL);

			string chr = "?";
			// Params
			foreach (KeyValuePair<string,string> param in Params)
			{
				if (param.Key != CACHE_BUSTER_KEY &&
				    param.Key != REQUEST_ID_KEY)
				{
					sb.Append(chr);
					chr = "&";
					sb.Append(param.Key + "=" + param.Value);
				}
			}

			this.urlCacheKey = sb.ToString();
		}

		private string GetURLKey()
		{
			if (string.IsNullOrEmpty(this.urlCacheKey))
			{
				GenerateURLCacheKey();
			}
			return this.urlCacheKey;
		}

		/// <summary>
		/// If a VO is cached under the key, the caller's VO is replaced with the cached one by ref,
		/// and the result is whether it is unexpired; an expired entry is removed. Otherwise the
		/// current payload is parsed into the given VO.
		/// </summary>
		protected bool ValidateBaseNetDataVO(ref BaseNetDataVO _vo)
		{
			FPLogger.Log("BaseFrontpageService::ValidateBaseNetDataVO()", "#0080ff");
			bool isFromCache = false;
			if (!string.IsNullOrEmpty(GetURLKey()) && AppContent.Instance.CachedServerData.ContainsVOData(GetURLKey()))
			{
				FPLogger.Log("Getting cached data ..", "#0080ff");
				_vo = AppContent.Instance.CachedServerData.GetVODataByKey(GetURLKey());

				if (HasExpired(_vo.Expiry))
				{
					FPLogger.Log("Cached data has expired ..", "#FF0000");
					AppContent.Instance.CachedServerData.Remove(GetURLKey());
					return false;
				}
				else
				{
					FPLogger.Log("Cached data has not expired ..", "#00FF00");
					return true;
				}
			}
			else
			{
				// Raw text is cached only when CallService loaded the payload from the raw cache,
				// so only those payloads get the expiry check below. Fresh network responses skip
				// it.
				if (AppContent.Instance.CachedServerData.ContainsRawData(GetURLKey()) && _vo != null)
				{
					isFromCache = true;
				}

				FPLogger.Log("Req: " + GetURLKey() + " Res: " + m_ResponseTextPayload, "#0080ff");
				FPLogger.Log("isFromCache: " + isFromCache, "#0080ff");

				try
				{
					_vo.Serialization.DeserializeFromJSONString(m_ResponseTextPayload);
				}
				catch (System.Exception ex)
				{
					FPLogger.Log("JSON EXCEPTION: " + ex.Message, "#0080ff");
					return false;
				}

				if (isFromCache && HasExpired(_vo.Expiry))
				{
					FPLogger.Log("Data has expired", "#0080ff");
					AppContent.Instance.CachedServerData.Remove(GetURLKey());
					return false;
				}

				// Maintenance mode or error code 102 shows a quit-only fatal dialog and fails
				// validation.
				if (_vo.IsMaintenanceMode || _vo.ErrorCode == 102)
				{
					FPLogger.Log("Server down or maintenance mode", "#0080ff");
					AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create()
					                                    .AddHeader("PRECOMPILED_CP_MAINTENANCE_HEADER")
					                                    .AddMessage("PRECOMPILED_CP_MAINTENANCE_BODY")
					                                    .AddButton("CP_BTN_QUIT", AppContent.Instance.QuitApplication));
					return false;
				}

				// Only error code 0 counts as success. It stores both the VO and the raw text
				// unless a VO is already cached. Every other code falls through to false.
				if (_vo.ErrorCode == 0)
				{
					FPLogger.Log("no errors looks good", "#0080ff");
					if (!string.IsNullOrEmpty(GetURLKey()) && !AppContent.Instance.CachedServerData.ContainsVOData(GetURLKey()))
					{
						FPLogger.Log("adding to cache... ", "#0080ff");
						AppContent.Instance.CachedServerData.Add(GetURLKey(), _vo, m_ResponseTextPayload);
					}
					return true;
				}
			}
			FPLogger.Log("returing false due to error.", "#0080ff");
			return false;
		}

		/// <summary>
		/// Passing ignoreCacheData skips both cache checks, and the network call then runs.
		/// </summary>
		public void CallService(bool ignoreCacheData = false)
		{

			if (!ignoreCacheData && HasData())
			{
				FPLogger.Log("HasData Using cached data!", "#0080ff");
				HandleSuccess();
				return;
			}
			else if (!ignoreCacheData && HasRawData())
			{
				// Cached raw text goes through the full ValidateResponseData, including the expiry
				// check for data from the cache.
				m_ResponseTextPayload = AppContent.Instance.CachedServerData.GetRawDataByKey(GetURLKey());

				if (!string.IsNullOrEmpty(m_ResponseTextPayload) && ValidateResponseData())
				{
					FPLogger.Log("HasRawData Using cached data!", "#0080ff");
					HandleSuccess();
					return;
				}
			}
			// Clears any entry for this key before the network call, so the response can be stored
			// fresh on success.
			if (!string.IsNullOrEmpty(GetURLKey()))
			{
				AppContent.Instance.CachedServerData.Remove(GetURLKey());
			}
			FPLogger.Log("Calling service ... on `" + GetURLKey() + "`","#0080ff");
			AppContent.Instance.RestManager.CallService(this);

		}

		private bool HasData()
		{
			// True only when the key is non-empty, a VO is cached under it, and
			// ValidateResponseData passes. For VO-based subclasses, that last check runs the cache
			// branch and its expiry test.
			return !(string.IsNullOrEmpty(GetURLKey()) || !AppContent.Instance.CachedServerData.ContainsVOData(GetURLKey())) && ValidateResponseData();
		}

		private bool HasRawData()
		{
			return !(string.IsNullOrEmpty(GetURLKey()) || !AppContent.Instance.CachedServerData.ContainsRawData(GetURLKey()));
		}
		
		protected override void DisposeSelf ()
		{
			base.DisposeSelf ();
		}

	}
}
