/*
 * Runs the contest-entry step. It loads the entry prefab, opens the rules or facts pages on
 * request, and on continue plays an advertisement before closing. The flag m_bContestEntryComplete
 * records whether the ad finished. CleanupController reads that flag to call either the continue
 * callback or the closed callback given to the constructor, so the flag must be set before the
 * view is cleared.
 */
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.UI.Games;
using System.Collections.Generic;
using System;
using DRAVAVAN.Frontpage.Util;
using UnityEngine;
using Altetia.Data;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.Controllers.Games
{
	public class ContestEntryGameController : AbstractGameController
	{
        private readonly ContestResultDataVO							m_voContestEntryResultData;
        private readonly Dictionary<string, string>                     m_dicTrackingParams;
		private bool													m_bContestEntryComplete;
		private Action													m_onContestContinue;
		private Action													m_onContestClosed;
		
		public ContestEntryGameController(ContestResultDataVO contestResultDataVO, int currentProgress, int totalProgress, Action OnGameComplete, Action OnGameClosed)
		{
		    m_dicTrackingParams = new Dictionary<string, string>();
            m_dicTrackingParams.Add("currentProgress", currentProgress.ToString());
            m_dicTrackingParams.Add("totalPorgress", totalProgress.ToString());

            m_voContestEntryResultData = contestResultDataVO;
			
			m_onContestContinue = OnGameComplete;
			m_onContestClosed = OnGameClosed;
			
			m_bContestEntryComplete = false;
		}
		
		public string ContestEntryBgUrl																	{ get { return m_voContestEntryResultData.ImageUrl; } }
		
		/// <summary>
		/// Runs after the base class has finished loading the view, so the global loader stays
		/// visible for the whole load.
		/// </summary>
		protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractGame> e)	
		{
			base.HandleViewOnComplete(sender, e);

			AppContent.Instance.GlobalLoader.Hide();
		}
		
		public override void Show()
		{
			Show("GameContestEntry.prefab", null, new string[] { "LibraryAudio", "LibraryCommonUIAssets", "LibraryScratchCardUIAssets" });
		}

        /// <summary>
        /// Clearing the flag makes cleanup report a close even if the ad already finished, for
        /// example during the one-second wait in OnVideoComplete.
        /// </summary>
        public void CloseContestEntryGame()
		{	
			m_bContestEntryComplete = false;
			ClearView();
		}
        
        /// <summary>
        /// Passes the ad types from the contest result to the ad helper, which calls
        /// OnVideoComplete when it is done.
        /// </summary>
        public void ContinueContestEntryGame()
        {
            PlayFyberVideo(m_voContestEntryResultData.AdvertisementResultDataVO.Advertisements);
        }

        private void PlayFyberVideo(List<string> adTypes)
        {
            AdNetworkUtil.PlayAd(adTypes, OnVideoComplete);
		}

		/// <summary>
		/// The flag is set before the delayed ClearView, so the cleanup that follows calls the
		/// continue callback. The view stays up for one second before it is cleared.
		/// </summary>
		private void OnVideoComplete()
		{
            AppContent.Instance.GlobalLoader.Hide();

            m_bContestEntryComplete = true;
            UpdateUtil.CallLaterSeconds(1f, () =>
            {
                ClearView();
            });
		}

		public void ShowOfficialRules()
		{
            AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.OfficialRulesURL, null);
		}
		
		public void ShowSweepsakeFacts()
		{
            AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.SweepstakesFactsURL, null);
		}
		
		protected override void HandleOnPlayOutComplete(object sender, UIEventArgs e)
		{
			base.HandleOnPlayOutComplete(sender, e);
			AppContent.UIFactory.Clear(this);
		}
		
		/// <summary>
		/// Fires exactly one of the two callbacks, chosen by the completion flag, then drops both
		/// references before the base cleanup runs.
		/// </summary>
		protected override void CleanupController()
		{	
			if (m_bContestEntryComplete)
			{
				m_onContestContinue();
			}
			else
			{
				m_onContestClosed();
			}
			
            m_dicTrackingParams.Clear();
			
			m_onContestContinue = null;
			m_onContestClosed = null;

            base.CleanupController();
		}	
	}
}
