/*
 * Extends the base view with optional pieces placed under m_contentPanel: a claim-reward panel, a
 * related-search panel and an OR object. Each Add method creates its piece and stores it in a
 * field. The Refresh methods and HideRewards then work through those fields, so the matching Add
 * call must come first.
 */
using System;
using UnityEngine;
using Altetia.UI;
using Altetia.Events;
using Altetia.AssetManagement;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI.Panels.Generic;

namespace DRAVAVAN.Frontpage.UI
{
    /// <summary>
    /// View class for monetized content views.
    /// </summary>
    [UILayer("VIEW")]
    public abstract class MonetizedContentView : AbstractView
    {

        #region cached data
        [SerializeField] protected Transform m_contentPanel;
        #endregion //cached data

        protected DRAVAVAN.Frontpage.UI.Panels.Generic.ClaimRewardPanel m_claimRewardPanel;
        protected RelatedSearchPanel guidedSearchPanel;
        protected GameObject orGameObject;

        /// <summary>
        /// Passed to the claim-reward panel on every RefreshClaimRewardButton call, so it should be
        /// set before that call.
        /// </summary>
        protected string m_TrackingClaimRewardID;

        public void SetTrackingClaimRewardID(string id)
        {
            m_TrackingClaimRewardID = id;
        }

        public void AddClaimRewardPanel()
        {
            m_claimRewardPanel = DRAVAVAN.Frontpage.UI.Panels.Panel.Create("GenericPanelClaimReward.prefab") as DRAVAVAN.Frontpage.UI.Panels.Generic.ClaimRewardPanel;
            AddToContentPanel(m_claimRewardPanel);
        }

        public void AddGuidedSearchPanel()
        {
            guidedSearchPanel = DRAVAVAN.Frontpage.UI.Panels.Panel.Create("GenericPanelRelatedSearch.prefab") as RelatedSearchPanel;
            AddToContentPanel(guidedSearchPanel);
        }
            
        public void RefreshClaimRewardButton(RewardDataVO _rewardData, Action<string,RewardDataVO,Action> handleClaimRewardOnClick)
        {
            m_claimRewardPanel.RefreshButton(m_TrackingClaimRewardID, _rewardData, handleClaimRewardOnClick);
        }

        public void AddGenericOR()
        {
            // Instantiates a copy of the loaded prefab, parents it under the content panel and
            // resets its scale to one and its local position to zero.
            orGameObject = GameObject.Instantiate(AssetManager.Instance.GetNewAsset<GameObject>("GenericOR.prefab"));
            orGameObject.transform.SetParent(m_contentPanel);
            orGameObject.transform.localScale = Vector3.one;
            orGameObject.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// The objects stay in the hierarchy but become inactive, and the claim-reward button is
        /// locked rather than hidden.
        /// </summary>
        public void HideRewards()
        {
            if(guidedSearchPanel != null)
            {
                guidedSearchPanel.gameObject.SetActive(false);
            }
                
            if(orGameObject != null)
            {
                orGameObject.SetActive(false);
            }
                
            m_claimRewardPanel.LockRewardButton(true);
        }

        public void RefreshGuidedSearchPanel(ContentDataVO dataVO, Action<string> handleGuidedSearch)
        {
            guidedSearchPanel.Init(dataVO, handleGuidedSearch);
        }

        /// <summary>
        /// Parenting is left to the panel's own SetContentPanel, which receives the shared content
        /// transform.
        /// </summary>
        protected void AddToContentPanel(DRAVAVAN.Frontpage.UI.Panels.Panel panel)
        {
            panel.SetContentPanel(m_contentPanel);
        }
    }
}
