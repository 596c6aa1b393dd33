/*
 * Base type for web view prefab content, tagged to the WEBVIEW UI layer.
 */
using UnityEngine;
using Altetia.Events;
using Altetia.UI;

namespace DRAVAVAN.Frontpage.UI
{
    [UILayer("WEBVIEW")]
    public abstract class AbstractWebViewContent : BaseFrontpageUI
    {
        protected AbstractWebViewContent()
            : base()
        {
        }
    }
}
