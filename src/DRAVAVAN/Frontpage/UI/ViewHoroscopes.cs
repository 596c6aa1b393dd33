/*
 * Shows the horoscope screen as a monetized content view. InitData sets the ad parameters from
 * config plus the localized header, then builds the content in this call order: date panel,
 * summary panel, claim-reward panel, celebrity panel. The celebrity panel starts hidden. The
 * controller fills the panels through the three Refresh methods. The back and edit buttons are
 * wired in AddListeners and report to the controller.
 */
using System;
using System.Collections.Generic;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.UI.Panels;
using DRAVAVAN.Frontpage.UI.Panels.Horoscope;
using TMPro;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI
{
    public class ViewHoroscopes : MonetizedContentView
    {
        #region Serialized Fields

        [Header("TextMeshProUGUIs:")]
        [SerializeField] private TextMeshProUGUI m_lblHeader;

        [SerializeField, Header("FPButtons:")] private FPButton m_btnBack;
        [SerializeField] private FPButton m_btnEdit;

        #endregion

        #region Member Fields

        private HoroscopeViewController m_controller;

        private DatePanel m_datePanel;
        private AstrologySummaryPanel m_astrologySummaryPanel;
        private AstrologyCelebrityPanel m_astrologyCelebrityPanel;

        private float m_InitialScrollerPosX;

        private Action m_handlerChooseSignOnClicked;

        #endregion

        #region AbstractView / AbstractApplicationScreen implementation

        public override void InitData(object _data)
        {
            base.InitData(_data);

            m_controller = _data as HoroscopeViewController;

            string headerCopy = AppContent.LocaleManagerInstance.GetCopy("CP_CATEGORY_HOROSCOPES");
            // The localized header is looked up once and used both for the ad parameters and for
            // the header label.
            SetViewAdParameters(AppContent.Instance.AppData.Config.AdPerHoroscopeTap, AppContent.Instance.AppData.Config.AdTypesHoroscopeTap, headerCopy);
            m_lblHeader.text = headerCopy;

            m_datePanel = Panel.Create("HoroscopePanelDate.prefab") as DatePanel;
            m_astrologySummaryPanel = Panel.Create("HoroscopePanelAstrologySummary.prefab") as AstrologySummaryPanel;
            m_astrologyCelebrityPanel = Panel.Create("HoroscopePanelCelebrity.prefab") as AstrologyCelebrityPanel;
            m_datePanel.Init(m_uiMainScrollRect);
            m_astrologySummaryPanel.Init(m_uiMainScrollRect);
            AddToContentPanel(m_datePanel);
            AddToContentPanel(m_astrologySummaryPanel);

            // Called between the summary and celebrity panels, so the claim-reward panel sits
            // between them.
            AddClaimRewardPanel();

            AddToContentPanel(m_astrologyCelebrityPanel);
            // Hidden until RefreshCelebrityHoroscope receives at least one entry.
            m_astrologyCelebrityPanel.gameObject.SetActive(false);

            // Tags claim-reward tracking for this screen with the "horoscopes" id.
            SetTrackingClaimRewardID("horoscopes");
        }


        private void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Listeners are removed before the controller is told, so a second tap during the exit
            // does nothing.
            RemoveListeners();
            m_controller.RegisterBackBtnOnClicked();
        }

        private void HandleEditBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.RegisterChooseSignOnClicked();
        }

        public void RefreshHoroscope(HoroscopeDataVO yesturdaysHoroscopeData, HoroscopeDataVO todaysHoroscopeData, HoroscopeDataVO tomorrowsHoroscopeData)
        {
            m_astrologySummaryPanel.RefreshHoroscope(yesturdaysHoroscopeData, todaysHoroscopeData, tomorrowsHoroscopeData);
        }

        public void RefreshHoroscopeDates(int yesturdaysHoroscopeTimestamp, int todaysHoroscopeTimestamp, int tomorrowsHoroscopeTimestamp)
        {
            m_datePanel.RefreshDates(yesturdaysHoroscopeTimestamp, todaysHoroscopeTimestamp, tomorrowsHoroscopeTimestamp);
        }

        public void RefreshCelebrityHoroscope(string currentSign, List<CelebrityHoroscopeDataVO> celebrityHoroscopeData)
        {
            // The panel is shown only when the list is non-empty, but it is refreshed either way.
            // An empty list leaves it hidden, and a null list would throw on Count.
            m_astrologyCelebrityPanel.gameObject.SetActive(celebrityHoroscopeData.Count > 0);
            m_astrologyCelebrityPanel.RefreshHoroscope(currentSign, celebrityHoroscopeData);
        }

        public override void RemoveListeners()
        {
            m_btnBack.OnClick -= HandleBackBtnOnClick;
            m_btnEdit.OnClick -= HandleEditBtnOnClick;
        }

        public override void AddListeners()
        {
            m_btnBack.OnClick += HandleBackBtnOnClick;
            m_btnEdit.OnClick += HandleEditBtnOnClick;
        }

        protected override void DisposeSelf()
        {
            // Also called on the back path; removing a handler that is not subscribed has no
            // effect, so calling this twice is harmless.
            RemoveListeners();
            m_controller = null;
            base.DisposeSelf();
        }

        #endregion
    }
}
