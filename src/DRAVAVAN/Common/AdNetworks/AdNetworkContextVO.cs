/*
 * Per-request context passed to a provider's availability checks and show calls.
 */
using System;
using Altetia.Data;

namespace DRAVAVAN.Common.AdNetworks
{
    public class AdNetworkContextVO : KAbstractDataVO
    {
        public bool IsIncentivized;
        public String Location;
    }
}
