/*
 * Holds the device's language and region codes and an in-memory table from copy keys to localized
 * text. The constructor creates the table first, then reads both codes from LocalePlugin through
 * the property setters, which store the language in lowercase and the region in uppercase. GetCopy
 * falls back to the key itself when no text has been set, so missing entries still show something
 * readable. ReplaceVariables fills "{name}" placeholders in text, and disposal drops the table.
 */
namespace Altetia.Locale
{
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	using Altetia.Plugins.Locale;
    using Altetia.Core;
	using Altetia.Util;
    using System.Text;

	public class LocaleManager : KAbstractDisposable
	{
		public const string DEFAULT_LANGUAGE_CODE		= "en";
		public const string DEFAULT_REGION_CODE			= "US";

        private const string VARIABLE_OPEN_TAG = "{";
        private const string VARIABLE_CLOSE_TAG = "}";
        private const string ERROR_NO_VALUE_FOUND = "ERROR: NO VALUE FOUND FOR ";
        private const string DEFAULT_COPY = "";

		private string m_LanguageCode		= null;
		private string m_RegionCode			= null;

        private Dictionary<string, string> m_CopyLookup = null;
		
		public LocaleManager ()
		{
            m_CopyLookup = new Dictionary<string, string>();
            Init();
		}

        public string LanguageCode
        {
            get { return m_LanguageCode; }
            // Lowercased on every set, so "EN" is stored as "en"; a null value throws, because
            // ToLower is called on it.
            set { m_LanguageCode = value.ToLower(); }
        }

        public string RegionCode
        {
            get { return m_RegionCode; }
            set { m_RegionCode = value.ToUpper(); }
        }

        public string GetCopy(string _copyKey)
        {
            // A key with no entry returns the key itself, so GetCopy("title") gives "title" until
            // SetCopy adds text for it.
            return (m_CopyLookup.ContainsKey(_copyKey)) ? m_CopyLookup[_copyKey] : _copyKey;
        }

        public void SetCopy(string _copyKey, string _copy)
        {
            // Indexer assignment adds or overwrites, so setting the same key twice keeps the later
            // copy.
            m_CopyLookup[_copyKey] = _copy;
        }

        private void Init()
        {
            // Assigning through the properties rather than the fields applies the case
            // normalization to the plugin's values.
            LanguageCode    = LocalePlugin.GetLanguageCode();
            RegionCode      = LocalePlugin.GetRegionCode();
        }

        public string ReplaceVariables(string _input, Dictionary<string, string> _variables)
        {
            StringBuilder response = new StringBuilder(_input);

            foreach (KeyValuePair<string, string> variable in _variables)
            {
                // Each key is wrapped in braces and every occurrence is replaced, so "Hi {name}"
                // with name = "Sam" becomes "Hi Sam"; placeholders with no matching key are left
                // unchanged.
                response.Replace(VARIABLE_OPEN_TAG + variable.Key + VARIABLE_CLOSE_TAG, variable.Value);
            }

            return response.ToString();
        }

		protected override void DisposeSelf()
		{
            m_CopyLookup = null;
			
			base.DisposeSelf();
		}
	}
}
