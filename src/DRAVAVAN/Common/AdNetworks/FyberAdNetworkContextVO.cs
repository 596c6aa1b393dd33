/*
 * Context for a Fyber request, adding a currency name and a ShouldQueryVCS flag to the shared
 * fields.
 */
using System;
using DRAVAVAN.Common.AdNetworks;

namespace DRAVAVAN.Common.AdNetworks
{
    public class FyberAdNetworkContextVO : AdNetworkContextVO 
    {
        public bool ShouldQueryVCS;
        public String CurrencyName;
    }
}
