/*
 * Runs the bonus game path as a loop of server calls and game screens. A LoadGamePathService
 * request picks the next item, and the success handler opens the matching game controller or
 * video. Each game's completion claims its prize through a claim service, whose success requests
 * the next item again. Failures of the load request also report the end of one path or of all
 * paths, which ends the loop with a prompt. Each service lives in a field and is detached, then
 * disposed, in its handlers, and showingGameBlocker records whether the blocker layer is up so
 * repeated calls do not stack it.
 */
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Controllers;
using DRAVAVAN.Frontpage.Controllers.Games;
using DRAVAVAN.Frontpage.Controllers.Prompts;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.Util;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.UI;
using Altetia.Core;

public class GamePathUtil : KAbstractDisposable
{ 
	private LoadGamePathService m_loadGamePathService;
	private ClaimScratchCardPrizeService m_claimScratchCardPrizeService;
	private ClaimPrizeWheelPrizeService m_claimPrizeWheelPrizeService;
	private ClaimPressYourLuckPrizeService m_claimPressYourLuckPrizeService;
	/// <summary>
	/// Bonus game id from the latest successful load. The claim services send it, so it must be set
	/// before a game can complete.
	/// </summary>
	private int m_nCurrentBonusGameId;

	#region GAME_PATH_COMPLETE_EVENT
	/// <summary>
	/// Raised, with this instance as sender, whenever an opened game screen is closed.
	/// </summary>
	public static event System.EventHandler OnGameClosed;
	#endregion

	/// <summary>
	/// True while this instance has the game blocker up. The load and launch calls check it so the
	/// blocker is shown once; closing, failures and disposal clear it.
	/// </summary>
	bool showingGameBlocker;
	/// <summary>
	/// Set by LaunchPrizeWheel. When true, the success handler uses m_GameType instead of the type
	/// the server returned.
	/// </summary>
	bool m_ForceGame;
	int m_GameType;
	/// <summary>
	/// Path number last written by TrackBonusGameProgress and used in the completion events. It is
	/// 0 if no step has been tracked.
	/// </summary>
	int m_gamePathTracking;
	
	public GamePathUtil ()
	{
		showingGameBlocker = false;
	}
	#region GETPRIZEWHEELRESULT
	/// <summary>
	/// Starts a load with the flag set to true and the given gameID. The same number is sent to the
	/// service and, when shouldForceGame is set, used as the game type, so the screen opened
	/// follows gameID rather than the server's type.
	/// </summary>
	public void LaunchPrizeWheel(bool shouldForceGame = false, int gameID = 0)
	{
        if (!showingGameBlocker)
        {
            AppContent.Instance.UIManager.Show<BlockerGame>("GameBlocker.prefab");
			showingGameBlocker = true;
        }
		
		m_ForceGame = shouldForceGame;
		m_GameType = gameID;
		AppContent.Instance.GlobalLoader.Show();
		
		m_loadGamePathService = new LoadGamePathService(true, gameID);
		m_loadGamePathService.OnSuccess += HandleLoadGamePathServiceOnSuccess;
		m_loadGamePathService.OnFailure += HandleLoadGamePathServiceOnFailure;
		m_loadGamePathService.CallService ();
	}

	/// <summary>
	/// Requests the next item in the current path with no forced type. Every claim success and the
	/// video completion come back here, which keeps the loop going.
	/// </summary>
	public void GetNextItemInPath()
    {
        if (!showingGameBlocker)
        {
            AppContent.Instance.UIManager.Show<BlockerGame>("GameBlocker.prefab");
			showingGameBlocker = true;
        }
        AppContent.Instance.GlobalLoader.Show ();
		
		m_ForceGame = false;
		m_loadGamePathService = new LoadGamePathService(false, 0);
		m_loadGamePathService.OnSuccess += HandleLoadGamePathServiceOnSuccess;
		m_loadGamePathService.OnFailure += HandleLoadGamePathServiceOnFailure;
		m_loadGamePathService.CallService ();
	}
	
	/// <summary>
	/// A failed load is not always an error. The service's PathComplete and AllPathsComplete flags
	/// mark the end of one path or of all paths; only when neither is set does the fatal error with
	/// a restart button appear.
	/// </summary>
	void HandleLoadGamePathServiceOnFailure (object sender, RESTServiceEventArgs e)
	{
        AppContent.Instance.UIManager.ClearLayer("GameBlocker");
		showingGameBlocker = false;
        AppContent.Instance.GlobalLoader.Hide ();
		// Listeners are detached first, but the service is disposed only at the end. The flags and
		// URL below are read from it, and the cleanup sets the field to null.
		RemoveLoadGamePathServiceListeners ();
			
		if (m_loadGamePathService.PathComplete)
		{
			// The HUD refresh is forced here, while the all-paths case refreshes the checklist
			// without forcing it.
			RefreshDailyChecklist(forceHudRefresh:true);

			AppContent.Instance.TrackingManager.TrackEvent ("BONUSGAMEPATH_" + m_gamePathTracking + "_COMPLETE");

			AppContent.UIFactory.Create(new BonusGamePathPromptController("CP_BONUS_GAME_PROMPT_NEXT_PATH_HDR", "CP_BONUS_GAME_PROMPT_NEXT_PATH_BDY"));
		} 
        else if (m_loadGamePathService.AllPathsComplete)
        {
			CompleteGamePath();

            AppContent.Instance.TrackingManager.TrackEvent("BONUSGAMEPATH_" + m_gamePathTracking + "_COMPLETE");

            AppContent.UIFactory.Create(new BonusGamePathPromptController("CP_BONUS_GAME_PROMPT_COMPLETE_HDR", "CP_BONUS_GAME_PROMPT_COMPLETE_BDY"));

        }
		else
		{
            AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create()
				.AddHeader("CP_GAME_PATH_LOAD_ERROR_HDR")
				.AddMessage("CP_GAME_PATH_LOAD_ERROR_BDY")
				.AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
                .AddErrorDetails("Failed to load game path service by sign data.")
				.AddErrorURL(m_loadGamePathService.URL));
		}

		CleanupLoadGamePathServiceListeners ();
	}

    private void RefreshDailyChecklist(bool forceHudRefresh = false)
    {
        AppContent.Instance.UserUtil.RefreshDailyChecklist(forceHudRefresh);
    }

    private void CompleteGamePath()
    {
        RefreshDailyChecklist();
    }

	void HandleLoadGamePathServiceOnSuccess (object sender, RESTServiceEventArgs e)
	{
		RemoveLoadGamePathServiceListeners ();
		
		// Every result is copied out here because CleanupLoadGamePathServiceListeners below
		// disposes the service and nulls the field.
		m_nCurrentBonusGameId = m_loadGamePathService.CurrentBonusGameId;
		
		ContestResultDataVO resultDataContest = m_loadGamePathService.ContestResultDataVO;
		GameResultDataVO resultDataScratchCard = m_loadGamePathService.ScratchCardResultDataVO;
		GameResultDataVO resultDataPrizeWheel = m_loadGamePathService.PrizeWheelResultDataVO;
		GameResultDataVO resultDataPressYourLuck = m_loadGamePathService.PressYourLuckResultDataVO;
		List<string> advertisements = m_loadGamePathService.Advertisements;
		int gamePathType = m_loadGamePathService.Type;
		int nCurrentProgress = m_loadGamePathService.CurrentProgress;
		int nTotalProgress = m_loadGamePathService.TotalProgress;
		int nCurrentGamePath = AppContent.Instance.UserData.DailyChecklist.BonusGamePath.SortOrder;

		if (m_ForceGame)
        {
			gamePathType = m_GameType;
        }

		CleanupLoadGamePathServiceListeners ();
		Dictionary<string, string> eventData = new Dictionary<string, string> ();
		eventData.Add ("currentProgress", nCurrentProgress.ToString ());
		eventData.Add ("totalProgress", nTotalProgress.ToString ());


		// The scratch card, prize wheel and press-your-luck screens each record progress, then
		// open with their own completion handler. All of them share HandleGameClose.
		if (gamePathType.Equals (GamePathDataVO.GAME_PATH_TYPE_SCRATCHCARD))
		{
			TrackBonusGameProgress(nCurrentGamePath, nCurrentProgress);
			AppContent.UIFactory.Create(new ScratchCardGameController(resultDataScratchCard, nCurrentProgress, nTotalProgress, HandleScratchCardGameComplete, HandleGameClose));
		}
		else if (gamePathType.Equals (GamePathDataVO.GAME_PATH_TYPE_PRIZEWHEEL))
		{
			TrackBonusGameProgress(nCurrentGamePath, nCurrentProgress);
			AppContent.UIFactory.Create(new PrizeWheelGameController(resultDataPrizeWheel, nCurrentProgress, nTotalProgress, HandlePrizeWheelGameComplete, HandleGameClose));
		}
		else if (gamePathType == GamePathDataVO.GAME_PATH_TYPE_PRESS_YOUR_LUCK)
		{
			TrackBonusGameProgress(nCurrentGamePath, nCurrentProgress);
			AppContent.UIFactory.Create(new PressYourLuckGameController(resultDataPressYourLuck, nCurrentProgress, nTotalProgress, HandlePressYourLuckGameComplete, HandleGameClose));
		}
		else if (gamePathType.Equals (GamePathDataVO.GAME_PATH_TYPE_ADVERTISEMENT))
        {
			// The video path opens no screen. When the ad finishes, the next item is requested.
			PlayFyberVideo (advertisements);
		}
		else if(gamePathType.Equals (GamePathDataVO.GAME_PATH_TYPE_CONTEST))
		{
			// The contest screen is given the scratch card completion, so finishing it claims
			// through ClaimScratchCardPrizeService. Contest progress is not tracked.
			AppContent.UIFactory.Create(new ContestEntryGameController(resultDataContest, nCurrentProgress, nTotalProgress, HandleScratchCardGameComplete, HandleGameClose));
		}

		// Reached for every type, including one that matches no branch. Such a type opens nothing
		// and leaves the blocker up.
		AppContent.Instance.GlobalLoader.Hide ();
	}

	/// <summary>
	/// The path number is incremented before use. For example, gamePath 2 and stepProgress 1 send
	/// BonusGamePath_3_Start, then BonusGame_3_Step_1, and store 3 for the completion event.
	/// </summary>
	void TrackBonusGameProgress(int gamePath, int stepProgress)
	{
		gamePath++;
		string trackEvent = string.Empty;
		if(stepProgress == 1)
		{
			trackEvent = "BonusGamePath_" + gamePath + "_Start";
            AppContent.Instance.TrackingManager.TrackEvent(trackEvent);
        }
		trackEvent = "BonusGame_" + gamePath + "_Step_" + stepProgress;
		m_gamePathTracking = gamePath;
        AppContent.Instance.TrackingManager.TrackEvent (trackEvent);
    }


	#endregion

	/// <summary>
	/// Closing a game clears the blocker but does not load the next item; only listeners of
	/// OnGameClosed learn of it.
	/// </summary>
	void HandleGameClose ()
	{
        AppContent.Instance.UIManager.ClearLayer("GameBlocker");
		showingGameBlocker = false;
		if( OnGameClosed != null )
		{
			EventUtil.NotifyEvent(OnGameClosed,this);
		}
	}
	
	#region SCRATCHCARDGAMECOMPLETE
	/// <summary>
	/// Shows the loader and claims the scratch card prize for the id kept from the last load.
	/// </summary>
	private void HandleScratchCardGameComplete()
	{
        AppContent.Instance.GlobalLoader.Show ();
		m_claimScratchCardPrizeService = new ClaimScratchCardPrizeService (m_nCurrentBonusGameId);
		m_claimScratchCardPrizeService.OnSuccess += HandleClaimScratchCardOnSuccess;
		m_claimScratchCardPrizeService.OnFailure += HandleClaimScratchCardOnFailure;
		m_claimScratchCardPrizeService.CallService ();
	}
	
	void HandleClaimScratchCardOnFailure (object sender, RESTServiceEventArgs e)
	{
        AppContent.Instance.UIManager.ClearLayer("GameBlocker");
		showingGameBlocker = false;
        AppContent.Instance.GlobalLoader.Hide ();
		RemoveClaimScratchCardListeners ();

        // The error URL comes from the load service. A successful load has already disposed and
        // nulled that field, so in that case the check falls back to an empty string.
        AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create()
            .AddHeader("CP_GAME_PATH_CLAIM_SCRATCH_CARD_ERROR_HDR")
            .AddMessage("CP_GAME_PATH_CLAIM_SCRATCH_CARD_ERROR_BDY")
            .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
            .AddErrorDetails("Failed to load game path.")
            .AddErrorURL(m_loadGamePathService != null ? m_loadGamePathService.URL : string.Empty));

		CleanupClaimScratchCardListeners();
	}
	
	/// <summary>
	/// The blocker stays up and showingGameBlocker stays true, so the following GetNextItemInPath
	/// does not show it again.
	/// </summary>
	void HandleClaimScratchCardOnSuccess (object sender, RESTServiceEventArgs e)
	{
        AppContent.Instance.GlobalLoader.Hide ();
		RemoveClaimScratchCardListeners ();
		CleanupClaimScratchCardListeners ();
		
		GetNextItemInPath ();
	}
	#endregion

	#region PRIZEWHEELGAMECOMPLETE
	/// <summary>
	/// Same claim flow as the scratch card, using the prize wheel service. Its failure dialog
	/// reuses the path load error copy.
	/// </summary>
	private void HandlePrizeWheelGameComplete()
	{
        AppContent.Instance.GlobalLoader.Show ();
		m_claimPrizeWheelPrizeService = new ClaimPrizeWheelPrizeService (m_nCurrentBonusGameId);
		m_claimPrizeWheelPrizeService.OnSuccess += HandleClaimPrizeWheelOnSuccess;
		m_claimPrizeWheelPrizeService.OnFailure += HandleClaimPrizeWheelOnFailure;
		m_claimPrizeWheelPrizeService.CallService ();
	}
	
	void HandleClaimPrizeWheelOnFailure (object sender, RESTServiceEventArgs e)
	{
        AppContent.Instance.UIManager.ClearLayer("GameBlocker");
		showingGameBlocker = false;
        AppContent.Instance.GlobalLoader.Hide ();
		RemoveClaimPrizeWheelListeners ();
        AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create()
            .AddHeader("CP_GAME_PATH_LOAD_ERROR_HDR")
            .AddMessage("CP_GAME_PATH_LOAD_ERROR_BDY")
            .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
            .AddErrorDetails("Failed to load game path.")
            .AddErrorURL(m_loadGamePathService != null ? m_loadGamePathService.URL : string.Empty));
		
		CleanupClaimPrizeWheelListeners();
	}
	
	void HandleClaimPrizeWheelOnSuccess (object sender, RESTServiceEventArgs e)
	{
        AppContent.Instance.GlobalLoader.Hide ();
		RemoveClaimPrizeWheelListeners ();
		CleanupClaimPrizeWheelListeners ();
		
		GetNextItemInPath ();
	}
	#endregion

	#region PRESSPRESSYOURLUCKGAMECOMPLETE
	/// <summary>
	/// Same claim flow again for press-your-luck, with the same error copy as the prize wheel.
	/// </summary>
	private void HandlePressYourLuckGameComplete()
	{
        AppContent.Instance.GlobalLoader.Show ();
		m_claimPressYourLuckPrizeService = new ClaimPressYourLuckPrizeService (m_nCurrentBonusGameId);
		m_claimPressYourLuckPrizeService.OnSuccess += HandleClaimPressYourLuckOnSuccess;
		m_claimPressYourLuckPrizeService.OnFailure += HandleClaimPressYourLuckOnFailure;
		m_claimPressYourLuckPrizeService.CallService ();
	}

	void HandleClaimPressYourLuckOnFailure (object sender, RESTServiceEventArgs e)
	{
        AppContent.Instance.UIManager.ClearLayer("GameBlocker");
		showingGameBlocker = false;
        AppContent.Instance.GlobalLoader.Hide ();
		RemoveClaimPressYourLuckListeners ();
        AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create()
            .AddHeader("CP_GAME_PATH_LOAD_ERROR_HDR")
            .AddMessage("CP_GAME_PATH_LOAD_ERROR_BDY")
            .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
            .AddErrorDetails("Failed to load game path.")
            .AddErrorURL(m_loadGamePathService != null ? m_loadGamePathService.URL : string.Empty));

		CleanupClaimPressYourLuckListeners();
	}

	void HandleClaimPressYourLuckOnSuccess (object sender, RESTServiceEventArgs e)
	{
        AppContent.Instance.GlobalLoader.Hide ();
		RemoveClaimPressYourLuckListeners ();
		CleanupClaimPressYourLuckListeners ();
		
		GetNextItemInPath ();
	}	
	#endregion

	#region VIDEO
	private void PlayFyberVideo(List<string> adTypes)
	{
		// Plays a random ad drawn from the advertisement types the load returned, with
		// OnVideoComplete as the finish callback.
		AdNetworkUtil.PlayRandomAd (1f, adTypes, OnVideoComplete, "Bonus Games");
	}
	
	private void OnVideoComplete()
	{
		GetNextItemInPath ();
	}
	#endregion
	/// <summary>
	/// Each service has a pair of helpers: Remove detaches this instance's handlers, and Cleanup
	/// disposes the service and nulls the field. Both skip a null field, so calling either twice
	/// does nothing.
	/// </summary>
	private void RemoveLoadGamePathServiceListeners ()
	{
		if (m_loadGamePathService != null) {
			m_loadGamePathService.OnSuccess -= HandleLoadGamePathServiceOnSuccess;
			m_loadGamePathService.OnFailure -= HandleLoadGamePathServiceOnFailure;
		}
	}
	
	private void CleanupLoadGamePathServiceListeners ()
	{
		if (m_loadGamePathService != null) {
			m_loadGamePathService.Dispose ();
			m_loadGamePathService = null;
		}
	}

	private void RemoveClaimScratchCardListeners ()
	{
		if (m_claimScratchCardPrizeService != null) {
			m_claimScratchCardPrizeService.OnSuccess -= HandleClaimScratchCardOnSuccess;
			m_claimScratchCardPrizeService.OnFailure -= HandleClaimScratchCardOnFailure;
		}
	}
	
	private void CleanupClaimScratchCardListeners ()
	{
		if (m_claimScratchCardPrizeService != null) {
			m_claimScratchCardPrizeService.Dispose ();
			m_claimScratchCardPrizeService = null;
		}
	}

	private void RemoveClaimPrizeWheelListeners ()
	{
		if (m_claimPrizeWheelPrizeService != null) {
			m_claimPrizeWheelPrizeService.OnSuccess -= HandleClaimPrizeWheelOnSuccess;
			m_claimPrizeWheelPrizeService.OnFailure -= HandleClaimPrizeWheelOnFailure;
		}
	}
	
	private void CleanupClaimPrizeWheelListeners ()
	{
		if (m_claimPrizeWheelPrizeService != null) {
			m_claimPrizeWheelPrizeService.Dispose ();
			m_claimPrizeWheelPrizeService = null;
		}
	}

	private void RemoveClaimPressYourLuckListeners ()
	{
		if (m_claimPressYourLuckPrizeService != null) {
			m_claimPressYourLuckPrizeService.OnSuccess -= HandleClaimPressYourLuckOnSuccess;
			m_claimPressYourLuckPrizeService.OnFailure -= HandleClaimPressYourLuckOnFailure;
		}
	}
	
	private void CleanupClaimPressYourLuckListeners ()
	{
		if (m_claimPressYourLuckPrizeService != null) {
			m_claimPressYourLuckPrizeService.Dispose ();
			m_claimPressYourLuckPrizeService = null;
		}
	}

	/// <summary>
	/// Detaches and disposes all four services, each Remove before its Cleanup because Cleanup
	/// nulls the field that Remove needs. It then clears the blocker if this instance still holds
	/// it.
	/// </summary>
	protected override void DisposeSelf ()
	{
		RemoveLoadGamePathServiceListeners ();
		CleanupLoadGamePathServiceListeners ();
        RemoveClaimScratchCardListeners();
        CleanupClaimScratchCardListeners();
        RemoveClaimPrizeWheelListeners();
        CleanupClaimPrizeWheelListeners();
        RemoveClaimPressYourLuckListeners();
		CleanupClaimPressYourLuckListeners();

		if (showingGameBlocker)
		{
            AppContent.Instance.UIManager.ClearLayer("GameBlocker");
        }
        base.DisposeSelf();

	}
	
}
