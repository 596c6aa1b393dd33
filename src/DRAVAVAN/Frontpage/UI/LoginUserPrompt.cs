/*
 * Runs stack-based navigation between four login panels, sliding the outgoing panel off one side
 * while the incoming one slides in from the other. InitData maps fixed IDs 0–3 to the panels,
 * hides them all and shows panel 0. A panel asks to move through OnChangePanel, which pushes the
 * target ID, or through OnBackPanel, which pops and shows the new top; both go through
 * ShowPendingPanel. A panel is wired and activated only after its slide-in ends, and unwired
 * before it slides out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Altetia.UI;
using DRAVAVAN.Frontpage.UI.UserPrompt;
using DG.Tweening;
using Altetia.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI
{
	[UILayer("USER_PROMPT")]
	public class LoginUserPrompt : BaseFrontpageUI
	{
		// *************************************************************************
		// PackagePanels:
		// *************************************************************************
		[SerializeField]
		public ChooseAccountPanel ChooseAccountPanel;
		[SerializeField]
		public DRAVAVANSignInOrRegisterPanel DRAVAVANSignInOrRegisterPanel;
		[SerializeField]
		public DRAVAVANSignInPanel DRAVAVANSignInPanel;
		[SerializeField]
		public DRAVAVANMiniRegPanel DRAVAVANMiniRegPanel;

		

		// *************************************************************************
		// Private Properties:
		// *************************************************************************
		// < Active Panels >
		private AbstractUserPromptPanel m_ActivePanel;
		private AbstractUserPromptPanel m_PendingPanel;
		private int m_PendingPanelID;
		private int m_PendingAnimationDirection;		// Forward = 0 | Back = 1 |
		/// <summary>
		/// Fixed ID-to-panel map; an ID other than 0–3 makes the indexer in ShowPendingPanel throw
		/// KeyNotFoundException.
		/// </summary>
		private Dictionary<int, AbstractUserPromptPanel> m_PanelLookup;
		/// <summary>
		/// IDs of visited panels with the shown panel on top; back navigation pops that ID and
		/// shows the new top.
		/// </summary>
		private Stack<int> m_PanelStack;



		// *************************************************************************
		// Public Methods:
		// *************************************************************************
		public override void InitData(object _data)
		{
			base.InitData (_data);

			AppContent.Instance.IsShowingLoginUserPrompts = true;
			
			m_PanelStack = new Stack<int>();
			
			// Panel map (we don't store this in the data object since this is a dynamic screen type).
			m_PanelLookup = new Dictionary<int, AbstractUserPromptPanel> ();
			m_PanelLookup [0] = ChooseAccountPanel;
			m_PanelLookup [1] = DRAVAVANSignInOrRegisterPanel;
			m_PanelLookup [2] = DRAVAVANSignInPanel;
			m_PanelLookup [3] = DRAVAVANMiniRegPanel;

			// All panels start inactive, so only the panel shown by ShowPendingPanel becomes
			// visible.
			foreach (KeyValuePair<int, AbstractUserPromptPanel> entry in m_PanelLookup) {
				entry.Value.gameObject.SetActive(false);
			}
			
			// Add the main/dashboard panel to the stack.
			m_PanelStack.Push(0);
			
			// With no active panel yet, this only slides panel 0 in from the right.
			ShowPendingPanel(0, 0);
		}
		
		public override void PlayIn()
		{
			AppContent.Instance.GlobalLoader.Hide ();
			
			base.PlayIn();
		}
		
		public override void PlayInComplete()
		{
			base.PlayInComplete();
		}

		private void ShowPendingPanel(int animationDirection, int pendingPanelID) {
			m_PendingAnimationDirection = animationDirection;
			m_PendingPanelID = pendingPanelID;
			m_PendingPanel = m_PanelLookup[pendingPanelID];
			
			// Init panel change.
			if(m_ActivePanel == null)
				ShowActivePanel();
			else {
				// The outgoing and incoming tweens start together and both last one second.
				HideActivePanel();
				ShowActivePanel();
			}
		}
		
		private void HideActivePanel() {
			m_ActivePanel.OnChangePanel -= HandleOnChangePanel;
			m_ActivePanel.OnBackPanel -= HandleOnBackPanel;
			m_ActivePanel.Deactivate();
			
			// Animate active panel out.
			GameObject panelObject = m_ActivePanel.gameObject;
			RectTransform panelRectTransform = panelObject.GetComponent<RectTransform>();
			// Forward sends the outgoing panel left to x = -800; back sends it right to +800.
			float xMove = (m_PendingAnimationDirection == 0) ? -800.0f : 800.0f;
			DOTween.Kill(panelRectTransform, false);
			panelRectTransform.DOAnchorPos(new Vector2(xMove, 0.0f), 1.0f, false).SetEase(Ease.InOutExpo).OnComplete(FinishHideActivePanel);
		}

		
		private void FinishHideActivePanel() {
			m_ActivePanel.gameObject.SetActive(false);
		}
		
		private void ShowActivePanel() {
			// Init.
			m_PendingPanel.Init();
			
			// Animate new panel into position.
			GameObject panelObject = m_PendingPanel.gameObject;
			RectTransform panelRectTransform = panelObject.GetComponent<RectTransform>();
			// Mirrors HideActivePanel: forward brings the new panel in from +800 and back from
			// -800, so both panels travel the same way.
			float xMove = (m_PendingAnimationDirection == 0) ? 800.0f : -800.0f;
			
			// Start position and show.
			panelRectTransform.anchoredPosition = new Vector2(xMove, 0.0f);
			panelObject.SetActive(true);
			
			// Animate.
			DOTween.Kill(panelRectTransform, false);
			panelRectTransform.DOAnchorPos(new Vector2(0.0f, 0.0f), 1.0f, false).SetEase(Ease.InOutExpo).OnComplete(FinishShowActivePanel);
		}
		
		private void FinishShowActivePanel() {
			// Navigation events and Activate wait for the slide-in to finish, so navigation
			// requests raised mid-transition reach no handler here.
			m_PendingPanel.OnChangePanel += HandleOnChangePanel;
			m_PendingPanel.OnBackPanel += HandleOnBackPanel;
			m_PendingPanel.Activate();
			
			// Swap panels.
			m_ActivePanel = m_PendingPanel;
		}
		
		/// <summary>
		/// E.g. with stack [0, 1], Pop leaves [0], and panel 0 slides back in from the left.
		/// </summary>
		private void HandleOnBackPanel(object sender, EventArgs e) {
			// Pop off the last panel.
			m_PanelStack.Pop();
			
			// Show the panel in the stack, but animate backwards.
			ShowPendingPanel(1, m_PanelStack.Peek());
		}
		
		/// <summary>
		/// E.g. from [0], a request for panel 1 gives [0, 1] and slides panel 1 in from the right.
		/// </summary>
		private void HandleOnChangePanel(object _sender, UserPromptPanelEventArgs _args) {
			// Add the new panel to the stack in preparation of a "back" operation.
			m_PanelStack.Push(_args.PendingPanel);
			
			// Switch panels.
			ShowPendingPanel(0, _args.PendingPanel);
		}
		
		private void AddListeners()
		{
		}

		private void RemoveListeners()
		{
		}


		// *************************************************************************
		// Protected/Private Methods:
		// *************************************************************************
		protected override void DisposeSelf()
		{
			AppContent.Instance.IsShowingLoginUserPrompts = false;
			
			RemoveListeners ();
			
			// Only the current panel is unsubscribed and disposed here, and then the reference is
			// cleared.
			if (m_ActivePanel != null)
			{
				m_ActivePanel.OnChangePanel -= HandleOnChangePanel;
				m_ActivePanel.OnBackPanel -= HandleOnBackPanel;
				m_ActivePanel.Dispose ();
				m_ActivePanel = null;
			}
			
			base.DisposeSelf();
		}
	}
}
