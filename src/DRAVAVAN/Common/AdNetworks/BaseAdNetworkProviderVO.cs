/*
 * Shared provider settings: the user ID and whether the provider starts enabled, which is copied
 * into IsEnabled at initialization.
 */
using Altetia.Data;

namespace DRAVAVAN.Common.AdNetworks
{
    public class BaseAdNetworkProviderVO : KAbstractDataVO
    {
        public string UserID;
        public bool IsEnabled;
    }
}
