/*
 * Reuses the sign-in form but logs in by calling UserLoginService directly. It then stores the
 * returned user data, refreshes the profile behind the global loader, and clears itself once the
 * profile arrives. Its visuals slide in from the right after the base play-in and out to the left
 * before play-out completes. A profile refresh error shows a fatal error with a restart button,
 * and Back also clears the USER_PROMPT layer.
 */
using UnityEngine;
using TMPro;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Events;
using DRAVAVAN.Frontpage.Net;
using Altetia.NetworkREST;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Data;
using DG.Tweening;

namespace DRAVAVAN.Frontpage.UI.UserPrompt
{
    public class DRAVAVANUpgradeSignInPanel : DRAVAVANSignInPanel
    {
        #region Private Properties
        private UserLoginService m_userLoginService;

        #endregion
        #region Lifecycle

        /// <summary>
        /// Starts the visuals at x = 800 and tweens them to 0 over one second, so the content
        /// enters from the right. DOKill stops any earlier slide first.
        /// </summary>
        public override void PlayInComplete()
        {
            base.PlayInComplete();

            // Set Initial Visual States
            Visuals.anchoredPosition = new Vector2(800, 0);

            // Ease the visual elements in
            Visuals.DOKill();
            Visuals.DOAnchorPos(new Vector2(0, 0), 1.0f).SetEase(Ease.InOutExpo);
        }

        /// <summary>
        /// The base PlayOut is not called. PlayOutComplete runs from the tween's OnComplete, one
        /// second after DispatchPlayOutStart.
        /// </summary>
        public override void PlayOut()
        {
            DispatchPlayOutStart();

            // Ease the visual elements out
            Visuals.DOKill();
            Visuals.DOAnchorPos(new Vector2(-800, 0), 1.0f).SetEase(Ease.OutBack).OnComplete(PlayOutComplete);
        }
        #endregion
        #region User Interaction Methods

        /// <summary>
        /// Each attempt creates a new service in m_userLoginService. The success and failure
        /// handlers each unsubscribe, dispose it and null the field.
        /// </summary>
        protected override void ProcessInput()
        {
            m_userLoginService = new UserLoginService(m_Email, m_Password);
            m_userLoginService.OnSuccess += HandleLoginServiceOnComplete;
            m_userLoginService.OnFailure += HandleLoginServiceOnFailure;
            m_userLoginService.CallService();
        }

        protected override void HandleBackOnClick(object _sender, UGUIInteractionEventArgs _args)
        {
            RemoveListeners();
            DispatchBack();
            AppContent.Instance.UIManager.ClearLayer("USER_PROMPT");
        }

        private void HandleLoginServiceOnComplete(object sender, RESTServiceEventArgs e)
        {
            m_userLoginService.OnSuccess -= HandleLoginServiceOnComplete;
            m_userLoginService.OnFailure -= HandleLoginServiceOnFailure;
            // Replaces the whole UserData with the service result, applies its own TokenAmount
            // through UpdateUserCredit, and saves local storage before the profile refresh begins.
            AppContent.Instance.UserData = m_userLoginService.UserData;
            AppContent.Instance.UserData.UpdateUserCredit(AppContent.Instance.UserData.TokenAmount);
            AppContent.Instance.UserData.LocalStorage.Save();

            AppContent.Instance.GlobalLoader.Show();
            // Both events are subscribed before RefreshUserProfile so either outcome reaches a
            // handler, and each handler removes both.
            AppContent.Instance.UserUtil.OnUserProfileRefreshed += HandleOnUserProfileRefreshed;
            AppContent.Instance.UserUtil.OnUserLoginError += HandleOnUserLoginError;
            AppContent.Instance.UserUtil.RefreshUserProfile();

            m_userLoginService.Dispose();
            m_userLoginService = null;
        }

        private void HandleLoginServiceOnFailure(object sender, RESTServiceEventArgs e)
        {
            m_userLoginService.OnSuccess -= HandleLoginServiceOnComplete;
            m_userLoginService.OnFailure -= HandleLoginServiceOnFailure;
            AddListeners();

            // Falls back to ErrorDescription and uses the first listed error's message when there
            // is one. The label is set directly and m_IsError is left unchanged.
            string error = m_userLoginService.UserData.ErrorDescription;
            if (m_userLoginService.UserData.Errors.Count > 0)
            {
                error = m_userLoginService.UserData.Errors[0].Message;
            }

            ErrorLbl.text = error;
            ErrorLbl.gameObject.SetActive(true);

            m_userLoginService.Dispose();
            m_userLoginService = null;
        }

        private void HandleOnUserProfileRefreshed(object sender, System.EventArgs e)
        {
            AppContent.Instance.GlobalLoader.Hide();
            AppContent.Instance.UserUtil.OnUserProfileRefreshed -= HandleOnUserProfileRefreshed;
            AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;
            ClearSelf();

        }

        /// <summary>
        /// This private handler shares its name with the base one but is a separate method, so the
        /// base RemoveListeners and ProcessInput keep working with their own handler.
        /// </summary>
        private void HandleOnUserLoginError(object sender, UserLoginFlowErrorEventArgs e)
        {
            AppContent.Instance.GlobalLoader.Hide();
            AppContent.Instance.UserUtil.OnUserProfileRefreshed -= HandleOnUserProfileRefreshed;
            AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;
            AppContent.UIFactory.ShowFatalError(
                GenericErrorDataVO.Create()
                .AddHeader("CP_FATAL_ERROR", true)
                .AddMessage("CP_CANT_LOGIN_USER", true)
                .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication, true)
                .AddErrorDetails("RefreshUserProfile: " + e.Errors.Count)
            );
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Base disposal runs first, killing the input tween and deactivating. Then the visuals
        /// tween is killed and the profile handlers are removed in case a refresh was still
        /// pending.
        /// </summary>
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
            Visuals.DOKill();
            AppContent.Instance.UserUtil.OnUserProfileRefreshed -= HandleOnUserProfileRefreshed;
            AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;
        }
        #endregion
    }
}
