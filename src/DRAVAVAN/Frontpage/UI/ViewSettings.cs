/*
 * Settings screen that fills its labels from localized copy and shows the stored headline-alert
 * and sound-effect flags in two toggles. Every button tap and toggle change is forwarded to its
 * SettingsViewController. The ad-preferences button is hidden when the API flag for it is off.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

using Altetia.UGUI.Controls;

using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Controllers.Views;

namespace DRAVAVAN.Frontpage.UI
{
	public class ViewSettings : AbstractView
	{

		[SerializeField] [Header("TextMeshProUGUIs:")]
		private TextMeshProUGUI m_lblHeader;
		[SerializeField]
		private TextMeshProUGUI m_lblSupportBtn;
		[SerializeField]
		private TextMeshProUGUI m_lblPrivacyPolicyBtn;
		[SerializeField]
		private TextMeshProUGUI m_lblTermsOfUseBtn;
		[SerializeField]
		private TextMeshProUGUI m_lblShowAdPreferencesBtn;

		[SerializeField] [Header("FPButtons:")]
		private FPButton m_btnBack;
		[SerializeField]
		private FPButton m_btnSupport;
		[SerializeField]
		private FPButton m_btnPrivacyPolicy;
		[SerializeField]
		private FPButton m_btnTermsOfUse;
		[SerializeField]
		private FPButton m_btnShowAdPreferences;

		[SerializeField] [Header("Toggles:")]
		private FPToggle sfxToggle;
		[SerializeField]
		private FPToggle headlineAlertsOptInToggle;

		[SerializeField] [Header("Transforms:")]
		private Transform NotificationsPanel;


		//controller
		private List<FPToggle> CategoryToggles;
		private SettingsViewController			m_controller;
		
        public ViewSettings()
		{
		}

		public override void InitData(object _data)
		{
			base.InitData(_data);

			// Null if the data is of another type; every handler below calls through this field.
			m_controller = _data as SettingsViewController;

			// Toggle states are set from user data. In Unity, setting isOn raises onValueChanged
			// when the value changes, so these lines reach the controller only if listeners are
			// already attached.
			headlineAlertsOptInToggle.Toggle.isOn = AppContent.Instance.UserData.HeadlineAlertsOptIn;
			sfxToggle.Toggle.isOn = AppContent.Instance.UserData.IsSFXOn;
			m_lblHeader.text = AppContent.LocaleManagerInstance.GetCopy( "CP_SETTINGS_HEADER" );
			headlineAlertsOptInToggle.Label.text = AppContent.LocaleManagerInstance.GetCopy( "CP_SETTINGS_HEADLINE_ALERT_OPTIN" );
			sfxToggle.Label.text = AppContent.LocaleManagerInstance.GetCopy( "CP_SETTINGS_SFX" );
			m_lblSupportBtn.text = AppContent.LocaleManagerInstance.GetCopy( "CP_SETTINGS_SUPPORT_BTN" );
			m_lblPrivacyPolicyBtn.text = AppContent.LocaleManagerInstance.GetCopy( "CP_SETTINGS_PRIVACY_POLICY_BTN" );
			m_lblTermsOfUseBtn.text = AppContent.LocaleManagerInstance.GetCopy( "CP_SETTINGS_TERMS_OF_USE_BTN" );
			m_lblShowAdPreferencesBtn.text = AppContent.LocaleManagerInstance.GetCopy( "CP_SETTINGS_SHOW_AD_PREFERENCES" );

			// Only the button object is hidden; AddListeners still attaches its click handler.
			if (!AppContent.Instance.AppData.Api.IsTRUSTeEnabled)
			{
				m_btnShowAdPreferences.gameObject.SetActive(false);
			}
		}

		public override void AddListeners()
		{
			// Removing first keeps repeated AddListeners calls from subscribing each handler
			// twice.
			RemoveListeners();
			headlineAlertsOptInToggle.Toggle.onValueChanged.AddListener(OnNotificationsToggled);
			sfxToggle.Toggle.onValueChanged.AddListener(OnSFXToggled);
			m_btnBack.OnClick += HandleBackBtnOnClick;
			m_btnSupport.OnClick += HandleSupportBtnOnClick;
			m_btnPrivacyPolicy.OnClick += HandlePrivacyPolicyBtnOnClick;
			m_btnTermsOfUse.OnClick += HandleTermsOfUseOnClick;
			m_btnShowAdPreferences.OnClick += HandleShowAdPreferencesOnClick;
		}

		public override void RemoveListeners()
		{
			headlineAlertsOptInToggle.Toggle.onValueChanged.RemoveListener(OnNotificationsToggled);
			sfxToggle.Toggle.onValueChanged.RemoveListener(OnSFXToggled);
			m_btnBack.OnClick -= HandleBackBtnOnClick;
			m_btnSupport.OnClick -= HandleSupportBtnOnClick;
			m_btnPrivacyPolicy.OnClick -= HandlePrivacyPolicyBtnOnClick;
			m_btnTermsOfUse.OnClick -= HandleTermsOfUseOnClick;
			m_btnShowAdPreferences.OnClick -= HandleShowAdPreferencesOnClick;
		}

		private void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Listeners come off before navigating back, so further taps or toggle changes during
			// the transition are ignored.
			RemoveListeners();
			m_controller.HandleBackBtnOnClick();
		}

		private void HandleSupportBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_controller.HandleSupportBtnOnClick();
		}

		private void HandlePrivacyPolicyBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_controller.HandlePrivacyPolicyBtnOnClick();
		}

		private void HandleTermsOfUseOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_controller.HandleTermsOfUseOnClick();
		}

		private void HandleShowAdPreferencesOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_controller.HandleShowAdPreferencesOnClick();
		}

		/// <summary>
		/// The new toggle value goes straight to the controller; this view does not update user
		/// data itself.
		/// </summary>
		private void OnNotificationsToggled( bool arg0 )
		{
			m_controller.HandleNotificationsToggled( arg0 );
		}

		private void OnSFXToggled(bool arg0)
		{
			m_controller.HandleSFXToggled(arg0);
		}

		protected override void DisposeSelf()
		{
			// Listeners come off first, then the category list is emptied if it was set and the
			// controller reference is dropped before the base teardown.
			RemoveListeners();
			if (CategoryToggles != null)
			{
				CategoryToggles.Clear();
				CategoryToggles = null;
			}

			m_controller = null;
			base.DisposeSelf();
		}
	}
}
