// Stand-in for the UniWebView 2.x web view component (global namespace). Nothing is rendered and no
// page is fetched: Load reports completion one engine frame later (success for an absolute http,
// https or file URL, failure otherwise), and the page's messages and the back button arrive through
// the native-message targets ReceivedMessage and WebViewShouldClose.
using System;
using System.Collections;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    private const string USER_AGENT = "Mozilla/5.0 (Linux; Android 6.0; StandIn Build/MRA58K; wv) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/52.0.2743.98 Mobile Safari/537.36";

    [SerializeField] private float m_Alpha = 1f;
    [SerializeField] private bool m_AutoShowWhenLoadComplete;
    [SerializeField] private bool m_BackButtonEnable = true;
    [SerializeField] private bool m_BouncesEnable;
    [SerializeField] private bool m_ToolBarShown;
    [SerializeField] private bool m_ShowSpinnerWhenLoading;
    [SerializeField] private string m_SpinnerLabelText;
    [SerializeField] private Color m_BackgroundColor = Color.white;
    [SerializeField] private bool m_Shown;
    private UniWebViewEdgeInsets m_Insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

    public string userAgent
    {
        get { return USER_AGENT; }
    }

    public float alpha
    {
        get { return m_Alpha; }
        set { m_Alpha = Mathf.Clamp01(value); }
    }

    public bool autoShowWhenLoadComplete
    {
        get { return m_AutoShowWhenLoadComplete; }
        set { m_AutoShowWhenLoadComplete = value; }
    }

    public bool backButtonEnable
    {
        get { return m_BackButtonEnable; }
        set { m_BackButtonEnable = value; }
    }

    public bool bouncesEnable
    {
        get { return m_BouncesEnable; }
        set { m_BouncesEnable = value; }
    }

    public UniWebViewEdgeInsets insets
    {
        get { return m_Insets; }
        set { m_Insets = value; }
    }

    public void ShowToolBar(bool animate)
    {
        m_ToolBarShown = true;
    }

    public void HideToolBar(bool animate)
    {
        m_ToolBarShown = false;
    }

    public void SetBackgroundColor(Color color)
    {
        m_BackgroundColor = color;
    }

    public void SetShowSpinnerWhenLoading(bool show)
    {
        m_ShowSpinnerWhenLoading = show;
    }

    public void SetSpinnerLabelText(string text)
    {
        m_SpinnerLabelText = text;
    }

    /// <summary>The URL last loaded.</summary>
    public string url { get; private set; }

    public void Load(string aUrl)
    {
        url = aUrl;
        Debug.Log("[UniWebView] Load: " + aUrl);
        StartCoroutine(ReportLoadComplete(aUrl));
    }

    public void Show()
    {
        m_Shown = true;
    }

    public void Hide()
    {
        m_Shown = false;
    }

    /// <summary>
    /// Native-message target: the page navigated to a uniwebview:// URL (a message to the app).
    /// </summary>
    public void ReceivedMessage(string rawMessage)
    {
        if (OnReceivedMessage != null)
        {
            OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
        }
    }

    /// <summary>
    /// Native-message target: the user pressed the back button. When no handler objects, the
    /// web view hides and destroys itself.
    /// </summary>
    public void WebViewShouldClose()
    {
        if (!m_BackButtonEnable)
        {
            return;
        }
        bool shouldClose = true;
        if (OnWebViewShouldClose != null)
        {
            shouldClose = OnWebViewShouldClose(this);
        }
        if (shouldClose)
        {
            Hide();
            Destroy(gameObject);
        }
    }

    private IEnumerator ReportLoadComplete(string aUrl)
    {
        yield return null;
        Uri uri;
        bool success = Uri.TryCreate(aUrl, UriKind.Absolute, out uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFile);
        if (success && m_AutoShowWhenLoadComplete)
        {
            Show();
        }
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, success, success ? null : "Invalid URL: " + aUrl);
        }
    }
}
