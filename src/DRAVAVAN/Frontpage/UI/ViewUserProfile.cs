/*
 * Shows the signed-in user's profile screen: full name, email, token balance, a status label with
 * one matching badge, and buttons whose clicks are passed to a UserProfileViewController. InitData
 * stores the controller and fills the fixed localized labels. RefreshUI reads the current user
 * data from AppContent and fills the user-dependent parts, so it can be called again whenever that
 * data changes. The level name drives both the status text and which entry of m_goLevelBadges is
 * shown. Button handlers are attached in AddListeners, detached in RemoveListeners and detached
 * again on disposal.
 */
using Altetia;
using Altetia.Events;
using Altetia.UGUI.Controls;
using Altetia.Util;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI
{
    public class ViewUserProfile : AbstractView
    {
        [Header("TextMeshProUGUIs:")]
        [SerializeField] private TextMeshProUGUI m_lblHeader                 = null;
        [SerializeField] private TextMeshProUGUI m_lblFirstnameLastname      = null;
        [SerializeField] private TextMeshProUGUI m_lblEmail                  = null;
        [SerializeField] private TextMeshProUGUI m_lblDRAVAVANStatusHeader        = null;
        [SerializeField] private TextMeshProUGUI m_lblDRAVAVANStatus              = null;
        [SerializeField] private TextMeshProUGUI m_lblTokenBalanceHeader     = null;
        [SerializeField] private TextMeshProUGUI m_lblTokenBalance           = null;
        [SerializeField] private TextMeshProUGUI m_lblTokenInfoBtn           = null;
        [SerializeField] private TextMeshProUGUI m_lblCustomizeFrontpageBtn  = null;
        [SerializeField] private TextMeshProUGUI m_lblCompleteRegistrationBtn= null;
        [SerializeField] private TextMeshProUGUI m_lblRedeemTokensBtn        = null;

        [Header("FPButtons:")]
        [SerializeField] private FPButton m_btnBack                 = null;
        [SerializeField] private FPButton m_btnSettings             = null;
        [SerializeField] private FPButton m_btnTokenInfo            = null;
        [SerializeField] private FPButton m_btnCustomizeFrontpage   = null;
        [SerializeField] private FPButton m_btnCompleteRegistration = null;
        [SerializeField] private FPButton m_btnRedeemTokens         = null;

        [Header("GameObjects:")]
        [SerializeField] private List<GameObject> m_goLevelBadges        = null;

        /// <summary>
        /// Set from the InitData argument and cleared in DisposeSelf; every button handler calls
        /// into it, so handlers should only be attached between those two calls.
        /// </summary>
        private UserProfileViewController m_controller;

        public void RefreshUI()
        {
            // Exactly one of the two buttons is visible: user type 1 gets Redeem Tokens, and every
            // other value gets Complete Registration.
            m_btnCompleteRegistration.gameObject.SetActive(AppContent.Instance.UserData.UserType != 1);
            m_btnRedeemTokens.gameObject.SetActive(AppContent.Instance.UserData.UserType == 1);

            // Null or empty fields become string.Empty before reaching the labels; the balance
            // uses "N0" in the invariant culture, so 12345 shows as "12,345" with no decimals
            // whatever the device locale.
            SetUserData(ValidateString(AppContent.Instance.UserData.FirstName), 
                        ValidateString(AppContent.Instance.UserData.LastName), 
                        ValidateString(AppContent.Instance.UserData.Email),
                        ValidateString(AppContent.Instance.UserData.CreditTotal.ToString("N0", CultureInfo.InvariantCulture)));

            // LevelData must be non-null here; a null or too-short LevelName is handled inside
            // SetDRAVAVANStatus.
            SetDRAVAVANStatus(AppContent.Instance.UserData.LevelData.LevelName);
        }

        /// <summary>
        /// Maps null to string.Empty and returns any other value unchanged, since an empty input
        /// already equals string.Empty.
        /// </summary>
        private string ValidateString(string value)
        {
            return string.IsNullOrEmpty(value) ? string.Empty : value;
        }

        private void SetUserData(string firstName, string lastName, string email, string tokenBalance)
        {
            // The separating space is added even when a part is empty, so first name "Sam" with an
            // empty last name gives "Sam ".
            m_lblFirstnameLastname.text = firstName + " " + lastName;
            m_lblEmail.text = email;
            m_lblTokenBalance.text = tokenBalance;
        }

        private void SetDRAVAVANStatus(string levelName)
        {
            // Null, empty and one-character names fall back to the localized bronze copy for the
            // label and its lower-cased form for the badge lookup.
            if (String.IsNullOrEmpty(levelName) || levelName.Length < 2)
            {
                m_lblDRAVAVANStatus.text = AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_BRONZE");
                UpdateDRAVAVANStatus(AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_BRONZE").ToLower());
            }
            else
            {
                // Only the first character is upper-cased, so "gold" shows as "Gold" and
                // "black_diamond" as "Black_diamond".
                m_lblDRAVAVANStatus.text = char.ToUpper(levelName[0]) + levelName.Substring(1);
                UpdateDRAVAVANStatus(levelName);
            }
        }

        private void UpdateDRAVAVANStatus(string levelName)
        {
            // Every badge is hidden first, so at most one is visible after a level change.
            foreach(GameObject go in m_goLevelBadges)
            {
                go.SetActive(false);
            }

            // Comparisons are exact and case-sensitive, so "Gold" or any unknown name matches no
            // branch and leaves every badge hidden.
            if(levelName.Equals("bronze"))
            {
                m_goLevelBadges[0].SetActive(true);
            }
            else if(levelName.Equals("silver"))
            {
                m_goLevelBadges[1].SetActive(true);
            }
            else if(levelName.Equals("gold"))
            {
                m_goLevelBadges[2].SetActive(true);
            }
            else if(levelName.Equals("platinum"))
            {
                m_goLevelBadges[3].SetActive(true);
            }
            else if(levelName.Equals("emerald"))
            {
                m_goLevelBadges[4].SetActive(true);
            }
            else if(levelName.Equals("sapphire"))
            {
                m_goLevelBadges[5].SetActive(true);
            }
            else if(levelName.Equals("diamond"))
            {
                m_goLevelBadges[6].SetActive(true);
            }
            else if(levelName.Equals("black_diamond"))
            {
                m_goLevelBadges[7].SetActive(true);
            }
        }

        public override void InitData(object _data)
        {
            base.InitData(_data);
            // _data is expected to be the UserProfileViewController; with any other type the cast
            // gives null and the button handlers have no controller to call.
            m_controller = _data as UserProfileViewController;

            // Only fixed localized copy is set here; user-specific values come from RefreshUI.
            m_lblHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_USER_PROFILE_HEADER");
            m_lblDRAVAVANStatusHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_USER_PROFILE_DRAVAVAN_STATUS");
            m_lblTokenBalanceHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_USER_PROFILE_TOKEN_BALANCE");
            m_lblTokenInfoBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_USER_PROFILE_TOKEN_INFO_BTN");
            m_lblCustomizeFrontpageBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_USER_PROFILE_SELECT_FEATURES");
            m_lblCompleteRegistrationBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_USER_PROFILE_COMPLETE_REGISTRATION");
            m_lblRedeemTokensBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_USER_PROFILE_REDEEM_TOKENS");
        }

        public override void AddListeners()
        {
            m_btnBack.OnClick                 += HandleBackBtnOnClick;
            m_btnSettings.OnClick             += HandleSettingsBtnOnClick;
            m_btnTokenInfo.OnClick            += HandleTokenInfoBtnOnClick;
            m_btnCustomizeFrontpage.OnClick   += HandleCustomizeFrontpageBtnOnClick;
            m_btnCompleteRegistration.OnClick += HandleCompleteRegistrationBtnOnClick;
            m_btnRedeemTokens.OnClick         += HandleRedeemTokensOnClick;
        }

        public override void RemoveListeners()
        {
            m_btnBack.OnClick                 -= HandleBackBtnOnClick;
            m_btnSettings.OnClick             -= HandleSettingsBtnOnClick;
            m_btnTokenInfo.OnClick            -= HandleTokenInfoBtnOnClick;
            m_btnCustomizeFrontpage.OnClick   -= HandleCustomizeFrontpageBtnOnClick;
            m_btnCompleteRegistration.OnClick -= HandleCompleteRegistrationBtnOnClick;            
            m_btnRedeemTokens.OnClick         -= HandleRedeemTokensOnClick;
        }

        private void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Handlers are detached before handing off to the controller, so further taps on this
            // view during back navigation are not handled; the other buttons keep their handlers.
            RemoveListeners();
            m_controller.HandleBackBtnOnClick();
        }

        private void HandleSettingsBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.HandleSettingsBtnOnClick();
        }

        private void HandleTokenInfoBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.HandleTokenInfoBtnOnClick();
        }

        private void HandleCustomizeFrontpageBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.HandleCustomizeFrontpageBtnOnClick();
        }

        private void HandleCompleteRegistrationBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {           
            m_controller.HandleCompleteRegistrationBtnOnClick();
        }

        private void HandleRedeemTokensOnClick(object sender, UGUIInteractionEventArgs e)
        {           
            m_controller.HandleRedeemTokensOnClick();
        }

        protected override void DisposeSelf()
        {
            // Handlers are detached before the controller reference is dropped, so no click can
            // reach a null controller; the base class then finishes disposal.
            RemoveListeners();
            m_controller = null;
            base.DisposeSelf();
        }
    }
}
