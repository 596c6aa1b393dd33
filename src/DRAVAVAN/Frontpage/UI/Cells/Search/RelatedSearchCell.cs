/*
 * Shows one related search term with an optional reward count, and raises OnSearchRequested with
 * that term when its button is pressed. Init stores the term and reward, fills the labels, caches
 * the RectTransform and subscribes to the button. DisposeSelf unsubscribes and drops every
 * OnSearchRequested handler.
 */
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Events;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using TMPro;
using UnityEngine;
using DRAVAVAN.Frontpage.Data;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Cells.Search
{
    /// <summary>
    /// Serves as the Cell Model for the related search result including the following:
    /// 1.) Topic
    /// 2.) Reward value
    /// 3.) Actual price label
    /// </summary>
    public class RelatedSearchCell : Cell
    {
        [SerializeField]
        [Header("TextMeshPros:")]
        private TextMeshProUGUI TopicLbl;

        [SerializeField]
        private TextMeshProUGUI RewardValueLbl;

        [Header("Buttons")]
        [SerializeField]
        private FPButton SearchBtn;

        [SerializeField]
        private GameObject RewardContainer;

        private string m_tempSearchTerm;
		private int m_tempRewardValue;
        public event EventHandler<SearchRequestedEventArgs> OnSearchRequested;
        /// <summary>
        /// Stays null until Init runs, because it is only looked up there.
        /// </summary>
        public RectTransform RectTransform { get; private set; }

        public void Init(string searchTerm, int rewardValue)
        {
            m_tempRewardValue = rewardValue;
            m_tempSearchTerm = searchTerm;
            TopicLbl.text = m_tempSearchTerm;
            RewardValueLbl.text = m_tempRewardValue.ToString();
            RectTransform = gameObject.GetComponent<RectTransform>();

            // The reward label is always filled, but its container is visible only for a positive
            // value: 25 shows it, while 0 or a negative value hides it.
            RewardContainer.SetActive(rewardValue > 0);

            AddListeners();
        }

        private void HandleCellBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // The event is raised only when at least one handler is attached, and it carries the
            // term stored by Init.
            if (OnSearchRequested != null)
            {
                EventUtil.NotifyEvent(OnSearchRequested, this, new SearchRequestedEventArgs(m_tempSearchTerm));
            }
        }

        private void AddListeners()
        {
            SearchBtn.OnClick += HandleCellBtnOnClick;
        }

        private void RemoveListeners()
        {
            SearchBtn.OnClick -= HandleCellBtnOnClick;
        }

        protected override void DisposeSelf()
        {
            RemoveListeners();
            OnSearchRequested = null;

            base.DisposeSelf();
        }
    }
}
