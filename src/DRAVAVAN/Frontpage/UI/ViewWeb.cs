/*
 * Shows a loading spinner and a close button around a native web view run by the app's
 * UniWebViewManager. OpenUrl subscribes to the manager's shown, closed and cancelled events and
 * then launches the URL. Every path that ends the web view goes through ClearViewWeb, which
 * unsubscribes those three handlers and closes the view, so handlers do not pile up across
 * launches. The spinner stays visible until the shown event, when the close button appears in its
 * place; closing hides the button again.
 */
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using DRAVAVAN.Frontpage.Data.Content;
using System;
using DRAVAVAN.Frontpage.Controllers;

namespace DRAVAVAN.Frontpage.UI
{
    [Altetia.UI.UILayer("WEBVIEW")]
	public class ViewWeb : BaseFrontpageUI
    {
        [SerializeField] private RectTransform m_rectTransform;
        [SerializeField] private FPButton m_btnClose;
        [SerializeField] private Transform m_goHUDTopAnchor;
        [SerializeField] private Transform m_goHUDBottomAnchor;
        [SerializeField] private GameObject m_goLoader;

        public ViewWeb() : base()
        {
            // Empty
        }

        public override void Start()
        {
            Debug.LogError(">> START");
            base.Start();
        }

        /// <summary>
        /// The close button handler is attached only after the play-in animation finishes and is
        /// removed in DisposeSelf.
        /// </summary>
        public override void PlayInComplete()
        {
            base.PlayInComplete();
            m_goLoader.SetActive(true);
            m_btnClose.OnClick += HandleCloseBtnOnClick;
        }

        public override void PlayOut()
        {
            base.PlayOut();
        }
        public override void PlayOutComplete()
        {
            base.PlayOutComplete();
        }
        public void ShowWebView()
        {
            gameObject.SetActive(true);
            m_goLoader.SetActive(true);
        }

        public void HideWebView()
        {
            ClearViewWeb();
        }

        public void OpenUrl(string url)
        {
            // Clears any earlier session first, so a repeated call does not subscribe the handlers
            // twice.
            ClearViewWeb();

            AppContent.Instance.UniWebViewManager.OnUniWebViewClosed += HandleOnUniWebViewClosed;
            AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled += HandleOnUniWebViewCancelled;
            AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown += HandleOnUniWebViewBeingShown;
            AppContent.Instance.UniWebViewManager.LaunchWebView(url);
        }

        private void HandleOnUniWebViewBeingShown(object sender, EventArgs e)
        {
            // The web view is on screen, so the spinner is swapped for the close button.
            m_goLoader.SetActive(false);
            m_btnClose.gameObject.SetActive(true);

        }

        private void HandleOnUniWebViewClosed(object sender, EventArgs e)
        {
            ClearViewWeb();
            // Resets the spinner to visible and hides the close button, ready for the next
            // OpenUrl.
            m_goLoader.SetActive(true);
            m_btnClose.gameObject.SetActive(false);
        }

        private void HandleOnUniWebViewCancelled(object sender, EventArgs e)
        {
            ClearViewWeb();
        }

        private void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            ClearViewWeb();
            m_btnClose.gameObject.SetActive(false);
        }

        /// <summary>
        /// Removing a handler that is not subscribed has no effect on a C# event, so this can run
        /// repeatedly without harm to the subscriptions.
        /// </summary>
        private void ClearViewWeb()
        {
            Debug.LogError("clearviewweb");
            AppContent.Instance.UniWebViewManager.OnUniWebViewClosed -= HandleOnUniWebViewClosed;
            AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled -= HandleOnUniWebViewCancelled;
            AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown -= HandleOnUniWebViewBeingShown;
            AppContent.Instance.UniWebViewManager.CloseWebView();
        }

        public void Update()
        {
            if(m_goLoader.activeSelf)
            {
                // Turns the loader 74 degrees per second about the z axis; scaling by
                // Time.deltaTime keeps the speed independent of frame rate.
                m_goLoader.transform.Rotate(new Vector3(0, 0, -74) * Time.deltaTime);
            }
        }

        public void ClearWebView()
        {
            // Closes the web view, then clears this UI through the base ClearSelf.
            ClearViewWeb();
            ClearSelf();
        }

        protected override void DisposeSelf()
        {
            Debug.LogError("disposeself");
            m_btnClose.OnClick -= HandleCloseBtnOnClick;
            base.DisposeSelf();
        }
    }
}
