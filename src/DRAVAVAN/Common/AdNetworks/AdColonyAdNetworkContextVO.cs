/*
 * Context for an AdColony request, adding a zone ID to the shared context fields.
 */
using System;
using DRAVAVAN.Common.AdNetworks;

namespace DRAVAVAN.Common.AdNetworks
{
    public class AdColonyAdNetworkContextVO : AdNetworkContextVO 
    {
        public String ZoneID;
    }
}
