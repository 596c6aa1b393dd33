/*
 * Event arguments that carry the search term a search request was raised with.
 */
using System;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data;
using Altetia.Core;

namespace DRAVAVAN.Frontpage.Events
{
    public class SearchRequestedEventArgs : System.EventArgs
    {
		public string SearchTerm;
		public SearchRequestedEventArgs(string _searchTerm)
		{
			SearchTerm = _searchTerm;
		}
    }
}
