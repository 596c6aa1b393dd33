/*
 * Logs the user out by opening the environment's /auth/logout page in a web view with a zero
 * rectangle and alpha 0. The command finishes as soon as the web view reports that it is being
 * shown, cancelled, closed or failed. Start subscribes to all four events before launching. Each
 * handler runs the same CleanUp, which unsubscribes all four, closes the web view and dispatches
 * completion.
 */
using UnityEngine;
using Altetia.Command;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.UGUI.Controls;
using DG.Tweening;
using Altetia.UGUI;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using DRAVAVAN.Frontpage.Net;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data;

namespace DRAVAVAN.Frontpage.Preloader
{
    public class LogoutUserCommand : BaseCommand
    {
        public LogoutUserCommand()
        {
        }

        public override void Start()
        {
            CurrentState = CommandState.Running;
            // The subscriptions come before LaunchWebView so that an event raised during the
            // launch itself still reaches this command.
            AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown += HandleOnUniWebViewBeingShown;
            AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled += HandleOnUniWebViewCancelled;
            AppContent.Instance.UniWebViewManager.OnUniWebViewClosed += HandleOnUniWebViewClosed;
            AppContent.Instance.UniWebViewManager.OnUniWebViewFailed += HandleOnUniWebViewFailed;
            // The URL is the environment base plus "/auth/logout". The zero sizes and false flag
            // are passed straight to the manager.
            AppContent.Instance.UniWebViewManager.LaunchWebView(AppContent.Instance.Environment + "/auth/logout", 0, 0, 0, 0, false);
            // Alpha is set to 0 after the launch, so the page loads without being visible.
            AppContent.Instance.UniWebViewManager.WebViewAlpha = 0;
        }

        private void HandleOnUniWebViewFailed(object sender, EventArgs e)
        {
            CleanUp();
        }

        private void HandleOnUniWebViewClosed(object sender, EventArgs e)
        {
            CleanUp();
        }

        private void HandleOnUniWebViewCancelled(object sender, EventArgs e)
        {
            CleanUp();
        }

        private void HandleOnUniWebViewBeingShown(object sender, EventArgs e)
        {
            // The page appearing is taken as the end of the logout, and the page is closed right
            // away.
            CleanUp();
        }

        /// <summary>
        /// All four handlers end here. Unsubscribing first means a later event from the shared
        /// manager cannot run CleanUp again and dispatch completion a second time.
        /// </summary>
        private void CleanUp()
        {
            AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown -= HandleOnUniWebViewBeingShown;
            AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled -= HandleOnUniWebViewCancelled;
            AppContent.Instance.UniWebViewManager.OnUniWebViewClosed -= HandleOnUniWebViewClosed;
            AppContent.Instance.UniWebViewManager.OnUniWebViewFailed -= HandleOnUniWebViewFailed;
            AppContent.Instance.UniWebViewManager.CloseWebView();
            DispatchComplete();
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    } // class
} // namespace
