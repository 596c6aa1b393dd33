/*
 * Runs the app's startup sequence behind a loading screen. Init chains the startup commands (user
 * and server data, scene and bundle loading, and others) into one sequential command and starts
 * it. Meanwhile a per-frame handler spins and recolors the spinner, and a timer cycles shuffled
 * flavor sayings. Step completion and progress events add weighted shares into an overall progress
 * value. When the whole flow completes, the screen stays up until it has been visible for at least
 * MIN_HOLD_TIME seconds, then hides its content and starts the user flow.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using TMPro;

using Altetia.Command;
using Altetia.UI;
using Altetia.Events;
using Altetia.Util;


using DG.Tweening;

using DRAVAVAN.Frontpage.Preloader;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Panels;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Util;

namespace DRAVAVAN.Frontpage.UI
{
    [UILayer("VIEW")]
    [UIRequiredLibrary("LibraryAudio")]
    [UIRequiredLibrary("LibraryStartupCommonAssets")]
    [UIRequiredLibrary("LibraryCommonUIAssets")]
    public class ViewPreloader : BaseFrontpageUI
	{

		/// <summary>
		/// Minimum seconds the screen stays up, counted from PlayIn, before the user flow may
		/// start.
		/// </summary>
		private const float MIN_HOLD_TIME = 3.0f;
		/// <summary>
		/// Seconds each flavor saying stays shown before the next fade-out begins.
		/// </summary>
		private const float FLAVOR_CYCLE_TIME = 4.0f;

        /// <summary>
        /// Progress weights: each completion handler sets its step's share to its weight, and the
        /// scene and bundle progress events scale their progress by theirs, so bundle loading
        /// dominates the total.
        /// </summary>
        private const float PERCENTAGE_INIT_FACEBOOK = 0.05f;
        private const float PERCENTAGE_INIT_GOOGLE_PLUS = 0.05f;
		private const float PERCENTAGE_LOAD_SERVER_DATA = 0.05f;
		private const float PERCENTAGE_INIT_TRACKING_MANAGER = 0.05f;
		private const float PERCENTAGE_LOAD_LOCAL_USER_DATA = 0.05f;
		private const float PERCENTAGE_LOAD_REMOTE_USER_DATA = 0.05f;
		private const float PERCENTAGE_MAIN_SCENE = 0.05f;
		private const float PERCENTAGE_EXTERNAL_BUNDLES = 0.7f;

		[SerializeField]
		public RectTransform LoadingSpinner;

		[SerializeField]
		public GameObject AppleDisclaimer;

		[SerializeField]
		public TextMeshProUGUI FlavorTextLbl;

		[SerializeField]
		public GameObject InnerElement;

		[SerializeField]
		public Image m_spinnerImage;

		/// <summary>
		/// Colors the spinner steps through, one change per m_colorChangeTime seconds of frame
		/// time.
		/// </summary>
		[SerializeField]
		public Color[] m_spinnerColors;

		[SerializeField]
		public float m_colorChangeTime;
		
		private InitFacebookManagerCommand m_InitFacebookManagerCommand;
        private InitGooglePlusManagerCommand m_InitGooglePlusManagerCommand;
		private LoadServerDataCommand m_LoadServerDataCommand;
		private InitTrackingManagerCommand m_InitTrackingManagerCommand;
		private CheckBuildNumbersCommand m_CheckBuildNumbersCommand;
		private LoadMainSceneCommand m_LoadMainSceneCommand;
		private LoadExternalBundlesCommand m_LoadExternalBundlesCommand;
		private LoadLocalAppsFlyerDataCommand m_LoadLocalAppsFlyerDataCommand;
		private CheckAppsFlyerAutoLoginCommand m_CheckAppsFlyerAutoLoginCommand;
		private LoadLocalUserDataCommand m_LocalUserDataCommand;
		private InitLocalCachingCommand m_InitLocalCachingCommand;
		private InitializeUtilUICommand m_InitializeUtilUICommand;
		private InitTRUSTeCommand m_InitTRUSTeCommand;
		private GetDefaultUserAgentCommand m_GetDefaultUserAgentCommand;
		private CheckLaunchURLCommand m_CheckLaunchURLCommand;
		private CheckPushNotificationsCommand m_CheckPushNotificationsCommand;
		private InitOutbrainCommand initOutbrainCommand;

		/// <summary>
		/// Per-step shares summed by UpdateOverallProgress; each stays zero until its step reports.
		/// </summary>
		private float m_MainSceneProgress;
		private float m_ExternalBundlesProgress;

		private float m_OverallProgress;
        private float m_InitFacebookProgress;
        private float m_InitGooglePlusProgress;
		private float m_LoadServerDataProgress;
		private float m_InitTrackingManagerProgress;
		private float m_LoadLocalUserDataProgress;
		private float m_LoadRemoteUserDataProgress;
		/// <summary>
		/// Frame time accumulated since the last spinner color change.
		/// </summary>
		private float m_elapsedTime;
		private int m_spinnerColorIndex;

		private SequentialCommand m_PreloaderFlowCommand;

		private float m_VisibleTimeStart;
		/// <summary>
		/// Handle of the pending UpdateFlavorText call, cancelled before each reschedule and on
		/// PlayOut and dispose.
		/// </summary>
		private uint m_FlavorUpdateID;
		/// <summary>
		/// Handle of the current flavor fade tween, killed before a new fade starts.
		/// </summary>
		private uint m_FlavorTextID;
		private int m_FlavorIndex;
		private List<string> m_FlavorSayings;
		private Color m_FlavourColorAlpha;
		private Color m_FlavourColorNoAlpha;


		public override void Awake()
		{
			base.Awake();
			// Locks the screen to portrait as soon as the object wakes.
			Screen.orientation = ScreenOrientation.Portrait;
		}

		public override void InitData(object _data)
		{
			base.InitData(_data);

			AppleDisclaimer.SetActive(false);

			m_FlavorSayings = new List<string>();
			m_FlavorSayings.Add( "It's worth the wait..." );
			m_FlavorSayings.Add( "Search The Web For Your\nShot At A Fortune!" );
			m_FlavorSayings.Add( "Breaking news & winning\nopportunities are waiting!" );
			m_FlavorSayings.Add( "Unlock FIVE Shots To\nWin $10,000.00 Instantly!" );
			m_FlavorSayings.Add( "Earn tokens while you\nenjoy the news!" );
			m_FlavorSayings.Add( "Score Tokens and go for\nBIG SWEEPSTAKES PRIZES!" );
			m_FlavorSayings.Add( "Your Millionaire-Making\nPrize Opportunity Is Waiting!" );
			m_FlavorSayings.Add( "Complete Your Daily Mission to\nUnlock FIVE Bonus Games!" );
			m_FlavorSayings.Add( "Come Back Every Day For Your\nDaily Token Bonus!" );
			// The list is shuffled, then shown from index 0 onward.
			m_FlavorSayings.Shuffle();
			m_FlavorIndex = 0;

			// The label's designer color is kept as the opaque target, and a copy with alpha 0 as
			// the hidden one. The label starts hidden, so the first saying fades in.
			m_FlavourColorAlpha = FlavorTextLbl.color;
			m_FlavourColorNoAlpha = new Color(m_FlavourColorAlpha.r, m_FlavourColorAlpha.g, m_FlavourColorAlpha.b, 0);

			FlavorTextLbl.color = m_FlavourColorNoAlpha;
			UpdateFlavorText2();
		}

        public override void PlayIn()
        {
			// Start of visibility in real time, so the hold ignores the time scale.
			m_VisibleTimeStart = Time.realtimeSinceStartup;
			base.PlayIn();
        }

        public override void PlayOut()
		{
			// Stops the next scheduled step of the flavor loop when the screen leaves.
			UpdateUtil.CancelCall(m_FlavorUpdateID);
			base.PlayOut();
        }

        /// <summary>
        /// Commands are handed to the sequential command in this append order. Handlers are
        /// attached before Start so no early completion or progress event is missed.
        /// </summary>
        public override void Init()
		{
			m_PreloaderFlowCommand = new SequentialCommand();

			m_InitializeUtilUICommand = new InitializeUtilUICommand();
			m_PreloaderFlowCommand.AppendCommand(m_InitializeUtilUICommand);

			m_LocalUserDataCommand = new LoadLocalUserDataCommand();
			m_LocalUserDataCommand.OnComplete += HandleLoadLocalUserDataOnComplete;
			m_PreloaderFlowCommand.AppendCommand(m_LocalUserDataCommand);

			m_GetDefaultUserAgentCommand = new GetDefaultUserAgentCommand();
			m_PreloaderFlowCommand.AppendCommand(m_GetDefaultUserAgentCommand);

			m_LoadServerDataCommand = new LoadServerDataCommand();
			m_LoadServerDataCommand.OnComplete += HandleLoadServerDataOnComplete;
			m_PreloaderFlowCommand.AppendCommand(m_LoadServerDataCommand);

			m_InitTrackingManagerCommand = new InitTrackingManagerCommand();
			m_InitTrackingManagerCommand.OnComplete += HandleInitTrackingManagerOnComplete;
			m_PreloaderFlowCommand.AppendCommand(m_InitTrackingManagerCommand);

			m_InitFacebookManagerCommand = new InitFacebookManagerCommand();
			m_InitFacebookManagerCommand.OnComplete += HandleInitFacebookManagerOnComplete;
			m_PreloaderFlowCommand.AppendCommand(m_InitFacebookManagerCommand);

			m_InitGooglePlusManagerCommand = new InitGooglePlusManagerCommand();
			m_InitGooglePlusManagerCommand.OnComplete += HandleInitGooglePlusManagerOnComplete;
			m_PreloaderFlowCommand.AppendCommand(m_InitGooglePlusManagerCommand);

			m_CheckBuildNumbersCommand = new CheckBuildNumbersCommand();
			m_PreloaderFlowCommand.AppendCommand(m_CheckBuildNumbersCommand);

			m_LoadLocalAppsFlyerDataCommand = new LoadLocalAppsFlyerDataCommand();
			m_PreloaderFlowCommand.AppendCommand(m_LoadLocalAppsFlyerDataCommand);

			m_CheckAppsFlyerAutoLoginCommand = new CheckAppsFlyerAutoLoginCommand();
			m_CheckAppsFlyerAutoLoginCommand.OnComplete += HandleLoadRemoteUserDataOnComplete;
			m_PreloaderFlowCommand.AppendCommand(m_CheckAppsFlyerAutoLoginCommand);

			m_CheckLaunchURLCommand = new CheckLaunchURLCommand();
			m_PreloaderFlowCommand.AppendCommand(m_CheckLaunchURLCommand);

			m_CheckPushNotificationsCommand = new CheckPushNotificationsCommand();
			m_PreloaderFlowCommand.AppendCommand(m_CheckPushNotificationsCommand);

			m_LoadMainSceneCommand = new LoadMainSceneCommand();
			m_LoadMainSceneCommand.OnProgress += HandleMainSceneLoadOnProgress;
			m_PreloaderFlowCommand.AppendCommand(m_LoadMainSceneCommand);

			m_LoadExternalBundlesCommand = new LoadExternalBundlesCommand();
			m_LoadExternalBundlesCommand.OnProgress += HandleExternalBundlesOnProgress;
			m_PreloaderFlowCommand.AppendCommand(m_LoadExternalBundlesCommand);

			m_InitLocalCachingCommand = new InitLocalCachingCommand();
			m_PreloaderFlowCommand.AppendCommand(m_InitLocalCachingCommand);

			m_InitTRUSTeCommand = new InitTRUSTeCommand();
			m_PreloaderFlowCommand.AppendCommand(m_InitTRUSTeCommand);

			initOutbrainCommand = new InitOutbrainCommand();
			m_PreloaderFlowCommand.AppendCommand(initOutbrainCommand);

			m_PreloaderFlowCommand.OnComplete += HandlePreloaderFlowOnComplete;

			m_PreloaderFlowCommand.Start();

			// Spinner updates are subscribed after the flow starts and stay subscribed until
			// dispose.
			UpdateUtil.OnUpdate += HandleLoadingSpinnerOnUpdate;
		}

        /// <summary>
        /// Runs every frame. It unsubscribes itself once the view is disposed; otherwise it rotates
        /// the spinner 74 degrees per second about z, scaled by deltaTime so the speed does not
        /// depend on frame rate.
        /// </summary>
        void HandleLoadingSpinnerOnUpdate(object _sender, UpdateEventArgs _args)
        {
            if (IsDisposed)
            {
                UpdateUtil.OnUpdate -= HandleLoadingSpinnerOnUpdate;
                return;
            }
            //spin!

            LoadingSpinner.transform.Rotate(0f, 0f, -74f * Time.deltaTime);

            m_elapsedTime += Time.deltaTime;
            // Every m_colorChangeTime seconds, the running color tween is killed and a 0.5 s tween
            // toward the next color starts. The index is incremented before the modulo, so with 3
            // colors the sequence is 1, 2, 0, 1.
            if (m_elapsedTime > m_colorChangeTime)
            {
                m_spinnerImage.DOKill();
                m_spinnerImage.DOColor(m_spinnerColors[++m_spinnerColorIndex % m_spinnerColors.Length], .5f).SetEase(Ease.InBack);
                m_elapsedTime = 0;
            }
        }

        private void HandleInitFacebookManagerOnComplete(object _sender, EventArgs _args)
        {
            m_InitFacebookProgress = PERCENTAGE_INIT_FACEBOOK;
            UpdateOverallProgress();
        }

        private void HandleInitGooglePlusManagerOnComplete(object _sender, EventArgs _args)
        {
            m_InitGooglePlusProgress = PERCENTAGE_INIT_GOOGLE_PLUS;
            UpdateOverallProgress();
        }

        private void HandleLoadServerDataOnComplete(object _sender, EventArgs _args)
		{
        	m_LoadServerDataProgress = PERCENTAGE_LOAD_SERVER_DATA;
			UpdateOverallProgress();
		}

		private void HandleLoadLocalUserDataOnComplete(object _sender, EventArgs _args)
		{
			m_LoadLocalUserDataProgress = PERCENTAGE_LOAD_LOCAL_USER_DATA;
			UpdateOverallProgress();
		}

		/// <summary>
		/// Runs when the AppsFlyer auto-login step, which may fetch the user remotely, is done.
		/// </summary>
		private void HandleLoadRemoteUserDataOnComplete(object _sender, EventArgs _args)
		{
			m_LoadRemoteUserDataProgress = PERCENTAGE_LOAD_REMOTE_USER_DATA;
			UpdateOverallProgress();
		}

        private void HandleInitTrackingManagerOnComplete(object _sender, EventArgs _args)
		{
			m_InitTrackingManagerProgress = PERCENTAGE_INIT_TRACKING_MANAGER;
			UpdateOverallProgress();
		}

		private void HandleMainSceneLoadOnProgress(object _sender, GenericProgressEventArgs _args)
		{
			// Scene progress is scaled to its weight, so a reported 0.5 gives 0.025.
			m_MainSceneProgress = (_args.Progress * PERCENTAGE_MAIN_SCENE);
			UpdateOverallProgress();
		}

		private void HandleExternalBundlesOnProgress(object _sender, GenericProgressEventArgs _args)
		{
			// Bundle progress of 0.5 contributes 0.35 to the total.
			m_ExternalBundlesProgress = (_args.Progress * PERCENTAGE_EXTERNAL_BUNDLES);
			UpdateOverallProgress();
		}

		/// <summary>
		/// Recomputes the total from every share on each report and logs it.
		/// </summary>
		private void UpdateOverallProgress()
        {
            m_OverallProgress = m_InitFacebookProgress
                                + m_InitGooglePlusProgress
                                + m_LoadServerDataProgress 
                                + m_InitTrackingManagerProgress 
                                + m_MainSceneProgress 
                                + m_ExternalBundlesProgress
                                + m_LoadLocalUserDataProgress
                                + m_LoadRemoteUserDataProgress;
			Debug.Log( "Overall progress: " + m_OverallProgress );
        }

		/// <summary>
		/// Unsubscribes and disposes the finished flow, nulling it so DisposeSelf does not dispose
		/// it again. If the flow completes 1.2 s after PlayIn, EndPreloader is scheduled 1.8 s
		/// later; at 3 s or more it runs at once.
		/// </summary>
		private void HandlePreloaderFlowOnComplete(object _sender, EventArgs _args)
		{
			m_PreloaderFlowCommand.OnComplete -= HandlePreloaderFlowOnComplete;
			m_PreloaderFlowCommand.Dispose();
			m_PreloaderFlowCommand = null;

			float elapsedTime = Time.realtimeSinceStartup - m_VisibleTimeStart;
			if (elapsedTime >= MIN_HOLD_TIME)
			{
				EndPreloader();
			}
			else
			{
				UpdateUtil.CallLaterSeconds(MIN_HOLD_TIME - elapsedTime, EndPreloader);
			}
		}

		/// <summary>
		/// Hides the loading content and hands control to the user flow.
		/// </summary>
		private void EndPreloader()
		{
			InnerElement.SetActive(false);
			AppContent.Instance.UserUtil.BeginUserFlow();
		}

		/// <summary>
		/// Fade-out step of the flavor loop. It advances the index with wraparound, so with nine
		/// sayings index 8 is followed by 0, then fades the label to transparent and calls
		/// UpdateFlavorText2 when that fade ends.
		/// </summary>
		private void UpdateFlavorText()
		{
			++m_FlavorIndex;
			if (m_FlavorIndex >= m_FlavorSayings.Count)
			{
				m_FlavorIndex = 0;
			}
			TMProUtil.Kill( m_FlavorTextID );
			m_FlavorTextID = TMProUtil.DOTweenTextMeshProUGUIFade(FlavorTextLbl, m_FlavourColorNoAlpha.a, 1.0f, 0.0f, Ease.InOutQuad, UpdateFlavorText2 );
		}

		/// <summary>
		/// Fade-in step: sets the current saying, fades it toward the stored opaque alpha and
		/// schedules UpdateFlavorText FLAVOR_CYCLE_TIME seconds later. Any earlier pending call is
		/// cancelled first, so only one loop runs.
		/// </summary>
		private void UpdateFlavorText2()
		{
			FlavorTextLbl.text = m_FlavorSayings[m_FlavorIndex];
			TMProUtil.Kill( m_FlavorTextID );
			m_FlavorTextID = TMProUtil.DOTweenTextMeshProUGUIFade(FlavorTextLbl, m_FlavourColorAlpha.a, 1.0f, 0.0f, Ease.InOutQuad, null );

			UpdateUtil.CancelCall( m_FlavorUpdateID );
			m_FlavorUpdateID = UpdateUtil.CallLaterSeconds(FLAVOR_CYCLE_TIME,UpdateFlavorText);
		}

		/// <summary>
		/// Tweens, the pending flavor call and the update subscription are stopped before the flow
		/// is disposed, so no callback touches a torn-down label or spinner. The flow is disposed
		/// here only if it never completed.
		/// </summary>
		protected override void DisposeSelf()
		{
            m_spinnerImage.DOKill();
			TMProUtil.Kill( m_FlavorTextID );
			DOTween.Kill(FlavorTextLbl);
			UpdateUtil.CancelCall( m_FlavorUpdateID );
            UpdateUtil.OnUpdate -= HandleLoadingSpinnerOnUpdate;

			if (m_PreloaderFlowCommand != null)
			{
				m_PreloaderFlowCommand.Dispose();
				m_PreloaderFlowCommand = null;
			}

			base.DisposeSelf();
		}

	}
}
