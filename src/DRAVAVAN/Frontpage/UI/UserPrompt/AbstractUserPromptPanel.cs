using System;
using UnityEngine;
using Altetia.UI;
using Altetia.Util;
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI.UserPrompt
{
	/// <summary>
	/// Base for sign-in panels: raises change and back events and polls for the back/escape key
	/// while active.
	/// </summary>
	[UILayer("USER_PROMPT")]
	public class AbstractUserPromptPanel : BaseFrontpageUI
	{
		// *************************************************************************
		// Public Events:
		// *************************************************************************
		public event EventHandler<UserPromptPanelEventArgs> OnChangePanel;
		public event EventHandler OnBackPanel;

		// *************************************************************************
		// Private Properties:
		// *************************************************************************
		// < Check For Android 'Escape' Key >
		private bool escapeKeyIsDown;
		private bool isShowingAndroidConfirm;



		// *************************************************************************
		// Public Methods:
		// *************************************************************************
		public override void Init()
		{
			escapeKeyIsDown = false;
			isShowingAndroidConfirm = false;
		}

		public virtual void Activate()
		{
			// Each Activate is paired with a Deactivate that reverses these settings.
			AppContent.OnKeyboardShow(true);
			
			// < Check For Android 'Escape' Key >
			escapeKeyIsDown = false;
			isShowingAndroidConfirm = false;
			UpdateUtil.OnUpdate += HandleCheckForAndroidKeyBack;
		}
		
		private void HandleCheckForAndroidKeyBack(object _sender, UpdateEventArgs _args) {
			// This accounts for the fast of repeat that we get when on desktop and actually holding down the esc key!
			if((Input.GetKeyDown(KeyCode.Escape) || Input.GetKey(KeyCode.Escape)) && (!isShowingAndroidConfirm && !escapeKeyIsDown)) {
				escapeKeyIsDown = true;
				// Stays set until the confirm dialog is cancelled or the panel reactivates,
				// blocking further prompts.
				isShowingAndroidConfirm = true;
				
				// Ask the user if they want to quit the app.
				OnAndroidBack();
			} else if(escapeKeyIsDown && Input.GetKeyUp(KeyCode.Escape)) {
				escapeKeyIsDown = false;
			}
		}

		protected void HandleAndroidQuitConfirm() {
			// Remove the listener that would close the app if we pressed esc.
			UpdateUtil.OnUpdate -= HandleCheckForAndroidKeyBack;
			
			// Handle kill application differently per platform.
			AppContent.Instance.QuitApplication();
		}

		protected void HandleAndroidQuitCancel() {
			isShowingAndroidConfirm = false;
		}

		protected virtual void OnAndroidBack() {
			// Default behaviour is to simply pop off the last panel from the stack.
			DispatchBack();
		}

		public virtual void Deactivate()
		{
			AppContent.OnKeyboardShow(false);
			
			UpdateUtil.OnUpdate -= HandleCheckForAndroidKeyBack;
			escapeKeyIsDown = false;
			isShowingAndroidConfirm = false;
		}

		protected virtual void AddListeners()
		{
		}
		
		protected virtual void RemoveListeners()
		{
		}
		
		protected void DispatchPanelChange(int _pendingPanel)
		{
			EventUtil.NotifyEvent<UserPromptPanelEventArgs>(OnChangePanel, this, new UserPromptPanelEventArgs(_pendingPanel));
		}

		protected void DispatchBack()
		{
			EventUtil.NotifyEvent(OnBackPanel, this);
		}
		
		protected override void DisposeSelf()
		{
			UpdateUtil.OnUpdate -= HandleCheckForAndroidKeyBack;
			
			// Clearing the events drops all subscribers, including the owning prompt.
			OnChangePanel = null;
			OnBackPanel = null;
			
			base.DisposeSelf();
		}
	}
}
