/*
 * Shows one sponsored recommendation as a cell, with a tap target and a privacy-policy link. Awake
 * hides the object until Init localises the fixed labels, fills title, source and thumbnail URL
 * from the recommendation, shows the cell and subscribes both buttons. Taps on the main button are
 * tracked and then handed to the SDK with the stored recommendation. DisposeSelf unsubscribes both
 * buttons and drops the recommendation.
 */
#pragma warning disable 0219, 0414
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Controls;
using UnityEngine;
using TMPro;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.UGUI.Controls;
using System.Collections.Generic;
using Outbrain;

namespace DRAVAVAN.Frontpage.UI.Panels.Generic
{
    public class OutbrainAdPanel : BaseTexturedCell
    {
        #region Inspector
        [SerializeField] private TextMeshProUGUI sponsoredContent = null;
        [SerializeField] private TextMeshProUGUI title = null;
        [SerializeField] private TextMeshProUGUI source = null;
        [SerializeField] private TextMeshProUGUI adsByLbl = null;

        [SerializeField] private FPButton button = null;
        [SerializeField] private FPButton privacyPolicyBtn = null;

        #endregion

        #region Fields
        private OutbrainRecommendation ourbrainRecommendation;

        #endregion

        #region monobehaviours
        public override void Awake()
        {
            base.Awake();
            // Kept inactive until Init has data to show.
            gameObject.SetActive(false);
        }
        #endregion

        #region Methods
        public void Init(OutbrainRecommendation rec)
        {
            adsByLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_OUTBRAIN_ADS_BY");
            sponsoredContent.text = AppContent.LocaleManagerInstance.GetCopy("CP_OUTBRAIN_SPONSORED_CONTENT");

            gameObject.SetActive(true);

            ourbrainRecommendation = rec;
            title.text = rec.Content;
            source.text = rec.Source;
            // The thumbnail goes into the inherited image URL field before EnableCell.
            m_ImageURL = rec.ThumbnailUrl;
            EnableCell();

            // Each Init adds one more subscription to both buttons, and DisposeSelf removes one.
            button.OnClick += OnClick;
            privacyPolicyBtn.OnClick += PrivacyPolicyBtnOnClick;
        }

        private void PrivacyPolicyBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            AppContent.Instance.OpenExternalURL(AppContent.Instance.AppData.Config.OutbrainPrivacyPolicyURL);
        }

        private void OnClick(object sender, UGUIInteractionEventArgs e)
        {
            Dictionary<string, string> trackingData = new Dictionary<string, string>();
            // The event is tagged as coming from an article before the SDK click is made.
            trackingData.Add("Source", "Article");
            AppContent.Instance.TrackingManager.TrackEvent("OUTBRAIN_PROMOTED_TAP", trackingData);

            AppContent.Instance.OutbrainSDK.ClickAd(ourbrainRecommendation);
        }

        protected override void DisposeSelf()
        {
            button.OnClick -= OnClick;
            privacyPolicyBtn.OnClick -= PrivacyPolicyBtnOnClick;
            ourbrainRecommendation = null;

            base.DisposeSelf();
        }
        #endregion
    }
}
