using System.Collections.Generic;
using UnityEngine;

namespace Altetia.Util
{
	/// <summary>
	/// Reads query parameters out of URLs. The dictionaries are never null, so callers can look
	/// keys up straight away.
	/// </summary>
	public static class URLUtil
	{
		#region PUBLIC METHODS
		public static Dictionary<string, string> GetQueryParamsFromURL(string _url)
		{
			return GetQueryParamsFromQueryString(GetQueryStringFromURL(_url));
		}

		/// <summary>
		/// The text between the first '?' and any '#', without the '?'. Empty when there is none.
		/// </summary>
		public static string GetQueryStringFromURL(string _url)
		{
			if (string.IsNullOrEmpty(_url))
			{
				return string.Empty;
			}

			int queryStart = _url.IndexOf('?');
			if (queryStart < 0)
			{
				return string.Empty;
			}

			string query = _url.Substring(queryStart + 1);
			int fragmentStart = query.IndexOf('#');
			if (fragmentStart >= 0)
			{
				query = query.Substring(0, fragmentStart);
			}

			return query;
		}

		/// <summary>
		/// Splits "a=b&c=d" into unescaped pairs. A whole URL is accepted too: everything up to
		/// the '?' is skipped. Pairs without '=' are skipped; a repeated key keeps its last value.
		/// </summary>
		public static Dictionary<string, string> GetQueryParamsFromQueryString(string _queryString)
		{
			Dictionary<string, string> queryParams = new Dictionary<string, string>();
			if (string.IsNullOrEmpty(_queryString))
			{
				return queryParams;
			}

			string query = _queryString.IndexOf('?') >= 0 ? GetQueryStringFromURL(_queryString) : _queryString;

			string[] pairs = query.Split('&');
			for (int i = 0, icount = pairs.Length; i < icount; i++)
			{
				int separator = pairs[i].IndexOf('=');
				if (separator > 0)
				{
					string key = WWW.UnEscapeURL(pairs[i].Substring(0, separator));
					queryParams[key] = WWW.UnEscapeURL(pairs[i].Substring(separator + 1));
				}
			}

			return queryParams;
		}
		#endregion
	}
}
