/*
 * Holds a single ad network key constant whose value is lower-case.
 */
using UnityEngine;

namespace DRAVAVAN.Frontpage.Constants
{
    public static class AdNetworkConstants
    {
        public const string NETWORK_FYBER        = "fyber";
    }
}
