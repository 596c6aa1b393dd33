/*
 * One fallback-list entry: the provider key the manager looks up and the context passed to that
 * provider.
 */
using Altetia.Data;

namespace DRAVAVAN.Common.AdNetworks
{
    public class AdNetworkVO : KAbstractDataVO
    {
        public string ProviderKey;
        public AdNetworkContextVO ContextVO;
    }
}
