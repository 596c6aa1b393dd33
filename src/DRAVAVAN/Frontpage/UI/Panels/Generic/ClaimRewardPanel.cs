/*
 * Shows a reward value with a claim button and shrinks its background once the reward is redeemed.
 * RefreshButton stores the tracking id, the reward data and the claim action, then either enables
 * the button or locks it. A click passes RewardClaimedSuccess to the caller's action, and calling
 * it locks the button as claimed. Locking shrinks the background to a fixed height and the panel's
 * preferred height by the same amount. The shrink is animated if the button was enabled earlier in
 * this panel's life, and happens at once otherwise.
 */
#pragma warning disable 0219, 0414
using DG.Tweening;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Panels.Generic
{
	public class ClaimRewardPanel : Panel
	{
		/// <summary>
		/// Background height in the claimed state.
		/// </summary>
		private const float CLAIMED_HEIGHT = 190f;

		[Header("RectTransform")]
		[SerializeField] private RectTransform m_BGRectTransform = null;

		[Header("GameObjects")]
		[SerializeField] private GameObject m_ClaimedContainer = null;
		[SerializeField] private GameObject m_UnclaimedContainer = null;

		[Header("TextMeshProUGUIs:")]
		[SerializeField] private TextMeshProUGUI m_lblRewardHeader = null;
		[SerializeField] private TextMeshProUGUI m_lblRewardValue = null;
		[SerializeField] private TextMeshProUGUI m_lblClaimRewardBtn = null;

		[Header("LayoutElement")]
		[SerializeField] private LayoutElement m_RewardPanelLayoutElement = null;

		[Header("Images")]
		[SerializeField] private Image m_RewardContainer = null;

		[Header("FPButtons:")]
		[SerializeField] private FPButton m_btnClaimReward = null;

		#region Property
		/// <summary>
		/// Reads the stored reward data, so it throws NullReferenceException before RefreshButton
		/// has run.
		/// </summary>
		public bool IsRedeemed
		{
			get { return m_RewardDataVO.Redeemed; }
		}
		#endregion

		#region Fields
		private RewardDataVO m_RewardDataVO = null;
		private string m_trackingID = null;
		private Action<string, RewardDataVO, Action> m_handleClaimRewardOnClick = null;

		/// <summary>
		/// Set once the button has been enabled; it picks the animated lock over the instant one.
		/// </summary>
		private bool m_IsInitiallyUnlocked = false;

		#endregion

		#region monobehaviours
		public override void Awake()
		{
			base.Awake();
		}
		#endregion

		#region Methods
		public void RefreshButton(string _trackingID, RewardDataVO _rewardData, Action<string, RewardDataVO, Action> handleClaimRewardOnClick)
		{
			m_trackingID = _trackingID;
			m_RewardDataVO = _rewardData;
			m_lblRewardHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_CLAIM_TOKEN_HDR_V2");
			m_lblRewardValue.text = _rewardData.RewardValue.ToString();

			m_lblClaimRewardBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_CLAIM_REWARD_BTN");
			m_handleClaimRewardOnClick = handleClaimRewardOnClick;

			if (!m_RewardDataVO.Redeemed)
			{
				UnlockRewardButton();
			}
			else
			{
				LockRewardButton(false);
			}
		}

		public void LockRewardButton(bool hasClaimed = false)
		{
			m_btnClaimReward.OnClick -= HandleClaimRewardOnClick;
			m_btnClaimReward.IsInteractible = false;

			// Without redeemed data or a confirmed claim, the button stays disabled and only its
			// label is reset.
			if (m_RewardDataVO != null && (m_RewardDataVO.Redeemed || hasClaimed))
			{
				m_ClaimedContainer.SetActive(true);
				m_UnclaimedContainer.SetActive(false);

				if(m_IsInitiallyUnlocked)
				{
					TransitionLockReward();
				}
				else
				{
					ForceLockReward();
				}
				
			}
			else
			{
				m_lblClaimRewardBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_CLAIM_REWARD_BTN");
			}
		}

		public void UnlockRewardButton()
		{
			if (m_RewardDataVO != null && m_RewardDataVO.Redeemed) { return; }

			m_IsInitiallyUnlocked = true;
			// Removing before adding keeps repeated calls from subscribing twice.
			m_btnClaimReward.OnClick -= HandleClaimRewardOnClick;
			m_btnClaimReward.OnClick += HandleClaimRewardOnClick;
			m_btnClaimReward.IsInteractible = true;
		}

		private void ForceLockReward()
		{
			// With a background 300 high, diff is 110, and a panel preferred height of 400 becomes
			// 290, so the panel shrinks exactly as much as the background.
			float diff = m_BGRectTransform.sizeDelta.y - CLAIMED_HEIGHT;
			
			float panelHeight = m_RewardPanelLayoutElement.preferredHeight - diff;

			m_BGRectTransform.sizeDelta = new Vector2(m_BGRectTransform.sizeDelta.x, CLAIMED_HEIGHT);
			
			m_RewardPanelLayoutElement.preferredHeight = panelHeight;
		}

		private Sequence TransitionLockReward()
		{
			Sequence seq = DOTween.Sequence();

			float diff = m_BGRectTransform.sizeDelta.y - CLAIMED_HEIGHT;

			// Bg Height
			float bgHeight = m_BGRectTransform.sizeDelta.y;
			// Both 0.5 s tweens are inserted at time zero, so background and panel shrink
			// together.
			seq.Insert(0, DOTween.To(() => bgHeight, value => bgHeight = value, CLAIMED_HEIGHT, 0.5f)
				.OnUpdate(delegate ()
				{
					m_BGRectTransform.sizeDelta = new Vector2(m_BGRectTransform.sizeDelta.x, bgHeight);
				}));

			// Panel Height
			float panelHeight = m_RewardPanelLayoutElement.preferredHeight;
			float toHeight = panelHeight - diff;
			Tweener panelHeightTweener = DOTween.To(() => panelHeight, value => panelHeight = value, toHeight, 0.5f)
				.OnUpdate(delegate ()
				{
					m_RewardPanelLayoutElement.preferredHeight = panelHeight;
				});
			seq.Insert(0, panelHeightTweener);

			return seq;
		}

		private void RewardClaimedSuccess()
		{
			m_btnClaimReward.OnClick -= HandleClaimRewardOnClick;

			LockRewardButton(true);
		}

		private void HandleClaimRewardOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_btnClaimReward.OnClick -= HandleClaimRewardOnClick;
			// Unsubscribed before invoking so repeated taps cannot start a second claim; the
			// caller gets RewardClaimedSuccess to call once the claim succeeds.
			m_handleClaimRewardOnClick.Invoke(m_trackingID, m_RewardDataVO, RewardClaimedSuccess);

			// Guest users get the handler back, so they can tap again.
			if (AppContent.Instance.UserData.UserType == Data.Constants.ServerConstants.USER_TYPE_GUEST)
			{
				m_btnClaimReward.OnClick += HandleClaimRewardOnClick;
			}
		}

		protected override void DisposeSelf()
		{
			m_btnClaimReward.OnClick -= HandleClaimRewardOnClick;
			m_handleClaimRewardOnClick = null;
			m_RewardDataVO = null;
			base.DisposeSelf();
		}
		#endregion
	}
}
