/*
 * Tracks which controller is on screen, with one current slot each for the view, prompt,
 * upper-prompt, modal, game, side-menu and web-view types, and every slot starts as a
 * NullController. Create dispatches on ControllerType: it clears the slot's previous occupant,
 * stores the new controller and shows it. Clear resets a slot only when the given controller is
 * the current one, and then clears that controller. View controllers are also pushed onto a
 * history stack that GoBack walks, while modals queue on their own stack and are shown one at a
 * time. Flags for game, prompt, modal and error decide what the back action does, and ShiftViews
 * tweens the layer transforms sideways to reveal the side menus.
 */
#region USINGS

using Altetia.AssetManagement;
using Altetia.Core;
using Altetia.Events;
using System;
using Altetia.Util;
using UnityEngine;
using DG.Tweening;

using DRAVAVAN.Frontpage.Controllers.Games;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Controllers.Errors;
using System.Collections;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Util;

using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.HUD;
using DRAVAVAN.Frontpage.UI.Games;
#endregion
namespace DRAVAVAN.Frontpage.Controllers
{
	public class UIFactory : KAbstractDisposable
	{
        #region CONST
        /// <summary>
        /// The share of the screen width that stays visible when views slide aside; on a
        /// 10-unit-wide screen, 0.1675 leaves 1.675 units showing, so each shift moves 8.325 units.
        /// </summary>
        private const float WORLD_LEFT_PEEK_PERCENT = 0.1675f;
        private const float WORLD_RIGHT_PEEK_PERCENT = 0.1675f;
        #endregion

        #region EVENTS
        /// <summary>
        /// Raised after a ShiftViews tween sequence has finished all its moves.
        /// </summary>
        public event EventHandler OnViewShiftComplete;
        #endregion

        #region VARIABLES
        private AbstractController m_currentPromptController;
        private AbstractController m_currentUpperPromptController;
        private AbstractController m_currentViewController;
		private AbstractController m_currentModalController;
		private AbstractController m_currentGameController;
        private AbstractController m_currentSideMenuLeftController;
        private AbstractController m_currentSideMenuRightController;
        private AbstractController m_currentWebViewController;

        /// <summary>
        /// View history for back navigation, newest on top; GoBack treats the top entry as the
        /// current view.
        /// </summary>
        private Stack<AbstractController> m_previousControllers;
        /// <summary>
        /// Layers that ShiftViews moves together to the centre x position; filled by
        /// InitLayerTransforms, which must run before any shift.
        /// </summary>
        private List<Transform> m_AnimatedTransforms;
        private Transform m_SideLeftTransform;
        private Transform m_SideRightTransform;
        private float m_WorldSpaceScreenWidth;
        private float m_WorldSpaceScreenHeight;

        /// <summary>
        /// World-space x positions: the centre layers rest at m_InitialCenter and the side menus at
        /// m_InitialLeft and m_InitialRight, and the shift helpers add or subtract m_ShiftRight or
        /// m_ShiftLeft from these.
        /// </summary>
        float m_InitialCenter;
        float m_InitialLeft;
        float m_InitialRight;
        float m_ShiftLeft;
        float m_ShiftRight;

        private int m_modalCount;
        /// <summary>
        /// Queue of pending modals; only the top one is shown, and Create shows a newly pushed
        /// modal only when it is the sole entry.
        /// </summary>
        private Stack<AbstractController> m_modalStack;

        /// <summary>
        /// Kept so HideNoConnectionError can clear the latest no-connection error; each
        /// ShowNoConnectionError call replaces it.
        /// </summary>
        private GenericErrorController m_NoConnectionErrorController;
        #endregion

        /// <summary>
        /// GoBack reads these flags in priority order. Create sets each one and the matching Clear
        /// path resets it, and ClearModalStack also resets the modal flag.
        /// </summary>
        private bool isShowingGame = false;
        private bool isShowingPrompt = false;
        private bool isShowingModal = false;
        private bool isShowingInfoError = false;
		/// <summary>
		/// Initializes a new instance of the <see cref="UIFactory"/> class.
		/// </summary>
		public UIFactory() : base()
		{
			m_currentPromptController = new NullController();
            m_currentUpperPromptController = new NullController();
			m_currentViewController = new NullController();
			m_currentModalController = new NullController();
			m_currentGameController = new NullController();
            m_currentSideMenuLeftController = new NullController();
            m_currentSideMenuRightController = new NullController();
            m_currentWebViewController = new NullController();

            // These are only initial capacities; both stacks grow beyond them.
            m_previousControllers = new Stack<AbstractController> (20);
            m_modalStack = new Stack<AbstractController>(5);
        }

        /// <summary>
        /// Reads the layer transforms and the 2D UI camera, so the shift positions are fixed by the
        /// camera's orthographic size and aspect at the moment of the call.
        /// </summary>
        public void InitLayerTransforms()
        {
            m_AnimatedTransforms = new List<Transform>();
            // The left menu moves on its own track in ShiftViews; every layer in this list moves
            // to the same centre x.
            m_AnimatedTransforms.Add(AppContent.Instance.UIManager.GetLayerTransform("VIEW"));
            m_AnimatedTransforms.Add(AppContent.Instance.UIManager.GetLayerTransform("MODAL"));
            m_AnimatedTransforms.Add(AppContent.Instance.UIManager.GetLayerTransform("HUD"));
            m_AnimatedTransforms.Add(AppContent.Instance.UIManager.GetLayerTransform("HUDBottom"));
            m_AnimatedTransforms.Add(AppContent.Instance.UIManager.GetLayerTransform("Games"));
            m_AnimatedTransforms.Add(AppContent.Instance.UIManager.GetLayerTransform("PROMPT"));
            m_AnimatedTransforms.Add(AppContent.Instance.UIManager.GetLayerTransform("USER_PROMPT"));

            m_SideLeftTransform = AppContent.Instance.UIManager.GetLayerTransform("SIDE MENU LEFT");
            m_SideRightTransform = AppContent.Instance.UIManager.GetLayerTransform("SIDE MENU RIGHT");

            // Orthographic size is half the visible height. Size 5 with aspect 0.5625 therefore
            // gives a view 10 units high and 5.625 units wide.
            m_WorldSpaceScreenHeight = 2f * AppContent.Instance.Camera2DUI.orthographicSize;
            m_WorldSpaceScreenWidth = m_WorldSpaceScreenHeight * AppContent.Instance.Camera2DUI.aspect;

            // A shift is the width minus the peek share: 5.625 − 0.1675 × 5.625 = 4.6828, which
            // leaves about 0.94 units visible.
            m_ShiftRight = m_WorldSpaceScreenWidth - WORLD_RIGHT_PEEK_PERCENT * m_WorldSpaceScreenWidth;
            m_ShiftLeft  =  m_WorldSpaceScreenWidth - WORLD_LEFT_PEEK_PERCENT * m_WorldSpaceScreenWidth;

            m_InitialCenter = 0;
            // The side menus rest one shift either side of centre, which is about −4.68 and +4.68
            // in the example above.
            m_InitialRight = m_InitialCenter + m_ShiftRight;
            m_InitialLeft = m_InitialCenter - m_ShiftLeft;

            // place left menu for first time
            Vector3 vLeftMenu = m_SideLeftTransform.position;
            vLeftMenu.x = m_InitialLeft;
            m_SideLeftTransform.position = vLeftMenu;
        }

        #region Create Methods
        /// <summary>
        /// Dispatches on the controller's type; an unknown type throws ArgumentOutOfRangeException
        /// before anything is shown.
        /// </summary>
        public void Create(AbstractController controller)
        {
            switch ((AbstractController.CONTROLLER_TYPE)controller.ControllerType)
            {
                case AbstractController.CONTROLLER_TYPE.VIEW_CONTROLLER:
                    CreateViewController(controller);
                    break;

                case AbstractController.CONTROLLER_TYPE.PROMPT_CONTROLLER:
                    CreatePromptController(controller);
                    break;

                case AbstractController.CONTROLLER_TYPE.PROMPT_UPPER_CONTROLLER:
                    CreateUpperPromptController(controller);
                    break;

                case AbstractController.CONTROLLER_TYPE.MODAL_CONTROLLER:
                    CreateModalController(controller);
                    // The modal is only queued here. The early return skips the final
                    // controller.Show(), because ShowModal shows the top of the stack itself, and
                    // only when the stack held just this modal.
                    m_modalStack.Push(controller);

                    if (m_modalStack.Count < 2)
                    {
                        ShowModal();
                    }
                    return;

                case AbstractController.CONTROLLER_TYPE.GAME_CONTROLLER:
                    CreateGameController(controller);
                    break;

                case AbstractController.CONTROLLER_TYPE.ERROR_CONTROLLER:
                    CreateErrorController(controller);
                    break;

                case AbstractController.CONTROLLER_TYPE.SIDE_MENU_LEFT_CONTROLLER:
                    CreateSideMenuLeftController(controller);
                    break;

                case AbstractController.CONTROLLER_TYPE.SIDE_MENU_RIGHT_CONTROLLER:
                    CreateSideMenuRightController(controller);
                    break;

                 case AbstractController.CONTROLLER_TYPE.WEBVIEW_CONTROLLER:
                    CreateWebViewController(controller);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("controller");
            }

            // Every non-modal type is shown straight after its slot has been updated.
            controller.Show();
        }

        public void ModalPlayOutComplete()
        {
            // With modals queued, shows the top one and then pops it; with the queue empty, the
            // modal slot resets to a NullController.
            if(m_modalStack.Count > 0)
            {
                ShowModal();
                m_modalStack.Pop();
            }
            else
            {
                m_currentModalController = new NullController();
            }
        }

        /// <summary>
        /// Drops queued modals without clearing them and marks no modal as showing; the current
        /// modal slot is left unchanged.
        /// </summary>
        public void ClearModalStack()
        {
            m_modalStack.Clear();

            isShowingModal = false;
        }

        /// <summary>
        /// Peek leaves the modal on the stack, so the entry being shown still counts toward the
        /// one-entry check in Create.
        /// </summary>
        private void ShowModal()
        {
            m_currentModalController = m_modalStack.Peek();
            m_currentModalController.Show();

            isShowingModal = true;
        }

        /// <summary>
        /// Every view change first updates the bottom HUD colour states. GoBack passes canRetrun
        /// false when it restores a controller that is already in the history, so that controller
        /// is not pushed twice.
        /// </summary>
        private void CreateViewController(AbstractController controller, bool canRetrun = true)
        {
            HUDBottom.DispatchColorStatesChange();

            if (canRetrun)
            {
                m_previousControllers.Push (controller);
            }

            // The outgoing view (or the initial NullController) is cleared before the slot is
            // replaced.
            m_currentViewController.ClearSelf();
            m_currentViewController = controller;
        }

        /// <summary>
        /// Adds a NullController entry to the history, which counts toward the stack size that
        /// GoBack checks.
        /// </summary>
        public void PushEmptyView ()
        {
            m_previousControllers.Push (new NullController ());
        }

        void CreatePromptController(AbstractController controller)
		{
            m_currentPromptController.ClearSelf();

			// Setting this flag makes GoBack consume the back action while the prompt is up.
			isShowingPrompt = true;

			m_currentPromptController = controller;
		}

        void CreateUpperPromptController(AbstractController controller)
        {        
            m_currentUpperPromptController.ClearSelf();
            m_currentUpperPromptController = controller;
        }

		void CreateModalController(AbstractController controller)
		{
            m_currentModalController.ClearSelf();
			isShowingModal = true;

			m_currentModalController = controller;
		}

		void CreateGameController(AbstractController controller)
		{
            m_currentGameController.ClearSelf();
			isShowingGame = true;

			m_currentGameController = controller;
		}

		/// <summary>
		/// Error controllers take no slot; only the flag records that an error is up, and the back
		/// action stays blocked until ClearErrorController runs.
		/// </summary>
		void CreateErrorController(AbstractController controller)
		{
			isShowingInfoError = true;
        }

        /// <summary>
        /// Opening the left side menu also refreshes the bottom HUD colour states, and so does
        /// closing it.
        /// </summary>
        void CreateSideMenuLeftController(AbstractController controller)
        {
            HUDBottom.DispatchColorStatesChange();

            m_currentSideMenuLeftController.ClearSelf();
            m_currentSideMenuLeftController = controller;
        }

        void CreateSideMenuRightController(AbstractController controller)
        {
            m_currentSideMenuRightController.ClearSelf();
            m_currentSideMenuRightController = controller;
        }

        void CreateWebViewController(AbstractController controller)
        {
            m_currentWebViewController.ClearSelf();
            m_currentWebViewController = controller;
        }
        #endregion    //CREATE METHODS

        #region Clear
        /// <summary>
        /// A controller is released from its slot only when it is the current occupant, so clearing
        /// an already replaced controller leaves the newer one in place. ClearSelf runs on it in
        /// every case.
        /// </summary>
        public void Clear(AbstractController controller)
		{
			switch ((AbstractController.CONTROLLER_TYPE)controller.ControllerType)
			{
                case AbstractController.CONTROLLER_TYPE.VIEW_CONTROLLER:
                    ClearViewController(controller);
					break;

				case AbstractController.CONTROLLER_TYPE.PROMPT_CONTROLLER:
					ClearPromptController(controller);
					break;

                case AbstractController.CONTROLLER_TYPE.PROMPT_UPPER_CONTROLLER:
                    ClearUpperPromptController(controller);
                    break;

				case AbstractController.CONTROLLER_TYPE.MODAL_CONTROLLER:
					ClearModalController(controller);
					break;

				case AbstractController.CONTROLLER_TYPE.GAME_CONTROLLER:
					ClearGameController(controller);
					break;

				case AbstractController.CONTROLLER_TYPE.ERROR_CONTROLLER:
					ClearErrorController(controller);
					break;

                case AbstractController.CONTROLLER_TYPE.SIDE_MENU_LEFT_CONTROLLER:
                    ClearSideMenuLeftController(controller);
                    break;

                case AbstractController.CONTROLLER_TYPE.SIDE_MENU_RIGHT_CONTROLLER:
                    ClearSideMenuRightController(controller);
                    break;

                case AbstractController.CONTROLLER_TYPE.WEBVIEW_CONTROLLER:
                    ClearWebViewController(controller);
                    break;

                case AbstractController.CONTROLLER_TYPE.NULL_CONTROLLER:
                    // A NullController that reaches this point is only logged, and it is still
                    // cleared below.
                    Debug.Log("We are clearing a null controller ... look inot this");
                    break;
            }

            controller.ClearSelf();
            controller = null;
        }

        void ClearViewController(AbstractController controller)
        {
            if (controller.Equals(m_currentViewController))
            {
                m_currentViewController = new NullController();
            }
        }

        void ClearPromptController(AbstractController controller)
		{
			if (controller.Equals(m_currentPromptController))
			{
				isShowingPrompt = false;
				m_currentPromptController = new NullController();
			}
		}

        void ClearUpperPromptController(AbstractController controller)
        {  
            if (controller.Equals(m_currentUpperPromptController))
            {            
                m_currentUpperPromptController = new NullController();
            }
        }

		void ClearModalController(AbstractController controller)
		{
			if (controller.Equals(m_currentModalController))
			{
				isShowingModal = false;
				m_currentModalController = new NullController();
			}
		}

		void ClearGameController(AbstractController controller)
		{
			if (controller.Equals(m_currentGameController))
			{
				isShowingGame = false;
				m_currentGameController = new NullController();
			}
		}

		void ClearErrorController(AbstractController controller)
		{
			isShowingInfoError = false;
        }

        void ClearSideMenuLeftController(AbstractController controller)
        {
            HUDBottom.DispatchColorStatesChange();

            if (controller.Equals(m_currentSideMenuLeftController))
            {
                m_currentSideMenuLeftController = new NullController();
            }
        }

        void ClearSideMenuRightController(AbstractController controller)
        {
            if (controller.Equals(m_currentSideMenuRightController))
            {
                m_currentSideMenuRightController = new NullController();
            }
        }

        void ClearWebViewController(AbstractController controller)
        {
            if (controller.Equals(m_currentWebViewController))
            {
                m_currentWebViewController = new NullController();
            }
        }
        
#endregion //CLEAR METHODS

#region helper methods
        /// <summary>
        /// All three helpers work from the initial positions, so repeated calls do not accumulate.
        /// Moving right by 4.68 takes the centre to +4.68 and the left menu from −4.68 to 0.
        /// </summary>
        public void ShiftViewsRight() 
        {    
            ShiftViews(m_InitialLeft + m_ShiftRight, m_InitialCenter + m_ShiftRight, m_InitialRight + m_ShiftRight);
        }

        public void ShiftViewsCenter()
        {            
            ShiftViews(m_InitialLeft, m_InitialCenter, m_InitialRight);
        }

        public void ShiftViewsLeft()
        {
            ShiftViews(m_InitialLeft - m_ShiftLeft, m_InitialCenter - m_ShiftLeft, m_InitialRight - m_ShiftLeft);
        }
        
        /// <summary>
        /// Builds one DOTween sequence in which every move starts at time 0, lasts 1 second and
        /// uses OutQuad easing; the completion callback is appended, so it fires after the moves
        /// end.
        /// </summary>
        private void ShiftViews(float _xSideLeft, float _xCenter, float _xSideRight)
        {
            float ANIMATION_DURATION = 1f;
            float offset = 0;

            Ease ANIMATION_EASE = Ease.OutQuad;
            Sequence seq = DOTween.Sequence();
            seq.SetEase(ANIMATION_EASE);

            seq.Insert(offset, m_SideLeftTransform.DOMoveX(_xSideLeft, ANIMATION_DURATION));
            
            int max = m_AnimatedTransforms.Count;
            Transform t;
            for(int i=0; i<max; ++i)
            {
                t = m_AnimatedTransforms[i];
                seq.Insert(offset, t.DOMoveX(_xCenter, ANIMATION_DURATION));
            }

            seq.AppendCallback(HandleOnShiftComplete);           
        }

        private void HandleOnShiftComplete()
        {
            EventUtil.NotifyEvent(OnViewShiftComplete, this);
        }

        /// <summary>
        /// Returns true when the back action was handled here and false when it fell back to the
        /// home view. The checks run in this order: loader or blocker, prompt, info error, game,
        /// modal, then the view history.
        /// </summary>
        public bool GoBack()
        {
            FPLogger.Log("UIFactory::GoBack() m_previousControllers size: "+m_previousControllers.Count, "#0080ff");

            if(AppContent.Instance.GlobalLoader.IsShowing || AppContent.Instance.GlobalBlocker.IsShowing)
            {
                // this way will not allow the acitivty below the loader to initiate a back navigation
                return true;
            }

            if (isShowingPrompt)
            {
                return true;    // handled by the essential prompt
            }

            if (isShowingInfoError)
            {
                // by default back button should do nothing from an error
                return true;
            }

            if (isShowingGame)
            {
                (m_currentGameController as AbstractGameController).ClearView();
                return true;
            }

            if(isShowingModal)
            {
                // The modal queue is emptied before the current modal's view closes, and Clear
                // then resets the modal slot and flag.
                ClearModalStack();
                (m_currentModalController as AbstractModalController).ClearView();
                Clear (m_currentModalController);
                return true;
            }

            // With one entry or none, the top is the current view and there is nothing earlier to
            // return to.
            if (m_previousControllers.Count <= 1)
            {
                GoBackToHome();
                return false;
            }
            
            // Clears the current view, which is the top of the history, before looking for an
            // earlier entry.
            m_previousControllers.Peek().ClearSelf();
            m_previousControllers.Pop ();

            // Entries whose CanReturn is false are skipped and cleared; with none returnable left
            // (an article opened from a push), the app goes Home below.
            while(m_previousControllers.Count > 0 && !m_previousControllers.Peek().CanReturn)
            {
                m_previousControllers.Peek().ClearSelf();
                m_previousControllers.Pop ();
            }

            // After the skipping loop, an empty stack leaves no controller to restore.
            AbstractController previousController = m_previousControllers.Count > 0 ? m_previousControllers.Peek() : null;
            
            if (previousController != null)
            {
                // The restored controller is already in the history, so it becomes current without
                // being pushed again and is then shown.
                CreateViewController(previousController, false);

                previousController.Show();

                return true;
            }
            else
            {
                GoBackToHome();

                return false;
            }
        }

        /// <summary>
        /// Discards the whole history and opens a fresh home view, which becomes the only entry;
        /// the current view is cleared on the way.
        /// </summary>
        public bool GoBackToHome()
        {
            m_previousControllers.Clear();
            CreateViewController(new Views.HomeViewController(false), true);
            m_currentViewController.Show();

            return true;
        }

        /// <summary>
        /// Closes any open web view, reports CRITICAL_ERROR when a tracking manager exists, and
        /// then shows the error through Create, which also raises the error flag that blocks the
        /// back action.
        /// </summary>
        public void ShowFatalError(GenericErrorDataVO _vo)
        {

            if (AppContent.Instance.UniWebViewManager != null) 
            {
                AppContent.Instance.UniWebViewManager.CloseWebView ();
            }

            Dictionary<string, string> parameters = new Dictionary<string, string> ();
            // Error is added only for non-null details, so the tracked event may carry an empty
            // dictionary.
            if (_vo.ErrorDetails != null) parameters.Add ("Error",_vo.ErrorDetails);

            if (AppContent.Instance.TrackingManager != null) {
                AppContent.Instance.TrackingManager.TrackEvent ("CRITICAL_ERROR", parameters);
            }

            GenericErrorController controller = new GenericErrorController(_vo, "FATAL ERROR");
            Create(controller);
        }

        public void ShowInfoError(GenericErrorDataVO _vo)
        {
            if (AppContent.Instance.UniWebViewManager != null) 
            {
                AppContent.Instance.UniWebViewManager.CloseWebView ();
            }
            GenericErrorController controller = new GenericErrorController(_vo, "INFO ERROR");
            Create(controller);
        }

        public void ShowAndroidQuitError(GenericErrorDataVO _vo)
        {
            if (AppContent.Instance.UniWebViewManager != null) 
            {
                AppContent.Instance.UniWebViewManager.CloseWebView ();
            }
            GenericErrorController controller = new GenericErrorController(_vo, "ANDROID QUIT ERROR");
            Create(controller);
        }

        public void ShowNoConnectionError()
        {
            if (AppContent.Instance.UniWebViewManager != null) 
            {
                AppContent.Instance.UniWebViewManager.CloseWebView ();
            }

            // Monitoring starts before the preloader creates the tracking manager.
            if (AppContent.Instance.TrackingManager != null)
            {
                AppContent.Instance.TrackingManager.TrackEvent("NOINTERNET_SHOWN");
            }
            // The header and message values are passed along as they are; the new controller
            // replaces any earlier one held for HideNoConnectionError.
            GenericErrorDataVO m_noConnectionErrorVO = GenericErrorDataVO.Create().AddHeader("PRECOMPILED_CP_NO_CONNECTION_HEADER").AddMessage("PRECOMPILED_CP_NO_CONNECTION_BODY");
            m_NoConnectionErrorController = new GenericErrorController(m_noConnectionErrorVO, "NO CONNECTION ERROR");
            Create(m_NoConnectionErrorController);
        }


        /// <summary>
        /// Calls Disable or Enable on the current view controller without clearing it or changing
        /// the history.
        /// </summary>
        public void HideCurrentView()
        {
            m_currentViewController.Disable();
        }

        public void ShowCurrentView()
        {
            m_currentViewController.Enable();
        }

        public void HideNoConnectionError()
        {
            if (m_NoConnectionErrorController != null)
            {
                m_NoConnectionErrorController.ClearSelf();
                m_NoConnectionErrorController = null;
            }
        }


        /// <summary>
        /// Empties the history without clearing the controllers it held.
        /// </summary>
        public void ClearPreviewsViewControllerStack()
        {
            m_previousControllers.Clear();
        }
 #endregion   

		/// <summary>
		/// Clears each controller left in the history and in the modal queue, top first, and then
		/// drops all references before the base dispose runs.
		/// </summary>
		protected override void DisposeSelf()
		{
            if(m_previousControllers != null)
            {
                // Each pass clears the top entry before popping it.
                while (m_previousControllers.Count > 0)
                {
                    m_previousControllers.Peek ().ClearSelf ();
                    // The intro's cleanup empties the history itself.
                    if (m_previousControllers.Count > 0)
                        m_previousControllers.Pop ();
                }

                m_previousControllers.Clear ();
                m_previousControllers = null;
            }

            if(m_modalStack != null)
            {
                // Queued modals, including any that were never shown, are each cleared before they
                // are removed.
                while (m_modalStack.Count > 0)
                {
                    m_modalStack.Peek().ClearSelf();
                    m_modalStack.Pop();
                }

                m_modalStack.Clear();
                m_modalStack = null;
            }


            m_currentPromptController		= null;
            m_currentUpperPromptController = null;
			m_currentViewController			= null;
			m_currentModalController		= null;
			m_currentGameController			= null;
            m_currentSideMenuLeftController = null;
            m_currentSideMenuRightController = null;

			base.DisposeSelf();
		}
	}
}
