/*
 * Drives the lottery results screen, with states taken from AppData.LotteryStates. The constructor
 * settles on a StateDataVO, stores it as UserLotteryState and keeps its full StateName in
 * m_strCurrentState. The dropdown shows that name, while service requests use the matching
 * StateShortName. Picking a state stores the new StateDataVO, refreshes the dropdown and starts a
 * GetLotteryByStateService request. On success the results panel and reward data are filled,
 * UserData is saved and the view animates in; on failure a fatal error offers a restart. Each
 * handler detaches and disposes the service when it is done.
 */
using UnityEngine;
using System.Linq;

using Altetia.Events;

using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Controllers.Modals;

namespace DRAVAVAN.Frontpage.Controllers.Views
{
	public class LotteryResultsViewController : AbstractViewController
	{
		private string m_strCurrentState;

		private GetLotteryByStateService m_getLotteryService;

		private ListSelectModalController m_listSelectModalController;

		public LotteryResultsViewController() : base()
		{
			// The state last picked here (UserLotteryState), else the profile's UserData.State: a
			// short state code matched against StateShortName, while the screen tracks the full StateName.
			StateDataVO savedState = AppContent.Instance.UserData.UserLotteryState;
			string strStateCode = savedState != null && !string.IsNullOrEmpty(savedState.StateShortName) ? savedState.StateShortName : AppContent.Instance.UserData.State;
			if (string.IsNullOrEmpty(strStateCode) == true)
			{
				AppContent.Instance.UserData.UserLotteryState = AppContent.Instance.AppData.LotteryStates[0];
				m_strCurrentState = AppContent.Instance.UserData.UserLotteryState.StateName;
			}
			else
			{
				// A linear search by short code. The first match sets both UserLotteryState and
				// the display name.
				for (int i = 0; i < AppContent.Instance.AppData.LotteryStates.Count; i++)
				{
					if(AppContent.Instance.AppData.LotteryStates[i].StateShortName == strStateCode)
					{
						AppContent.Instance.UserData.UserLotteryState = AppContent.Instance.AppData.LotteryStates[i];
						m_strCurrentState = AppContent.Instance.AppData.LotteryStates[i].StateName;

						break;
					}
				}
			}

			// Handles a code that matched no entry in the loop by falling back to the first state,
			// the same as for an empty code.
			if (string.IsNullOrEmpty(m_strCurrentState) == true)
			{
				AppContent.Instance.UserData.UserLotteryState = AppContent.Instance.AppData.LotteryStates[0];
				m_strCurrentState = AppContent.Instance.UserData.UserLotteryState.StateName;
			}

			AppContent.Instance.TrackingManager.TrackEvent("LOTTERY_VIEW");
		}

		public override void Show()
		{
			Show("ViewLotteryResults.prefab", null, new string[] { "LibraryAudio", "LibraryCommonUIAssets", "LibraryCommon2UIAssets" });
		}

		protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractView> e)
		{
			base.HandleViewOnComplete(sender, e);

			(this.m_abstractView as ViewLotteryResults).AddChooseLotteryStatePanel(m_strCurrentState, RegisteChooseStateDropdownOnClick);

			// The view works in full names, so the short code is found again by looking the name
			// up in LotteryStates.
			StateDataVO stateVO = AppContent.Instance.AppData.LotteryStates.FirstOrDefault(lotteryState => lotteryState.StateName.Equals(m_strCurrentState));

			GetLotteryResults(stateVO.StateShortName);

			AppContent.Instance.GlobalLoader.Hide();
		}

		protected override void PreClaimRewardHook()
		{
			AdNetworkUtil.PlayRandomAd((float)LeanplumVariables.AdPerLotteryClaim,
				AppContent.Instance.AppData.Config.AdTypesLotteryTap,
				base.PreClaimRewardHook,
				AppContent.LocaleManagerInstance.GetCopy("CP_LOTTERY_VIEW_HDR"));
		}

		private void RegisteChooseStateDropdownOnClick()
		{
			// The modal lists full state names, so the selection comes back as a name, not a code.
			m_listSelectModalController = new ListSelectModalController(AppContent.LocaleManagerInstance.GetCopy("CP_LOTTERY_VIEW_HDR"),
				m_strCurrentState,
				AppContent.Instance.AppData.LotteryStates.Select(lotteryState => lotteryState.StateName).ToList(),
				1);
			m_listSelectModalController.Selected += HandleStateSelected;
			AppContent.UIFactory.Create(m_listSelectModalController);
		}

		private void HandleStateSelected(object sender)
		{
			// Unsubscribes at once. The controller itself is cleared later, because
			// CurrentSelection is still read on the next line.
			m_listSelectModalController.Selected -= HandleStateSelected;

			StateDataVO stateVO = AppContent.Instance.AppData.LotteryStates.FirstOrDefault(lotteryState => lotteryState.StateName.Equals(m_listSelectModalController.CurrentSelection));
			AppContent.Instance.UserData.UserLotteryState = stateVO;

			// The modal stack is cleared before this controller's own cleanup of the list modal.
			AppContent.UIFactory.ClearModalStack();

			CleanupListSelectModalController();

			// The stored name and the dropdown are updated together, so the view and the request
			// below use the newly chosen state.
			m_strCurrentState = stateVO.StateName;
			(this.m_abstractView as ViewLotteryResults).RefreshDropdownSelection(m_strCurrentState);

			GetLotteryResults(stateVO.StateShortName);
		}

		public void CleanupListSelectModalController()
		{
			if(m_listSelectModalController != null)
			{
				m_listSelectModalController.Selected -= HandleStateSelected;
				AppContent.UIFactory.Clear(m_listSelectModalController);
				m_listSelectModalController = null;
			}
		}

		private void GetLotteryResults(string stateCode)
		{
			// The new service goes into the shared field, and the handlers read results from
			// m_getLotteryService, so they act on the latest request.
			m_getLotteryService = new GetLotteryByStateService(stateCode);
			m_getLotteryService.OnSuccess += HandleLotteryByStateServiceOnSuccess;
			m_getLotteryService.OnFailure += HandleLotteryByStateServiceOnFailure;

			base.CallService(m_getLotteryService);
		}

		private void HandleLotteryByStateServiceOnSuccess(object sender, RESTServiceEventArgs e)
		{
			// Listeners are removed first. The service is disposed last because its Lotteries and
			// RewardDataVO are still read.
			RemoveGetLotteryServiceListeners();

			(this.m_abstractView as ViewLotteryResults).AddLotteyResultsPanel(m_getLotteryService.Lotteries.GetEnumerator());

			// Reward data comes from the same response as the lottery results.
			SetRewardData(m_getLotteryService.RewardDataVO);

			AppContent.Instance.GlobalLoader.Hide();

			AppContent.SaveUserData();

			m_abstractView.AnimateUIIn();

			CleanupGetLotteryService();
		}

		private void HandleLotteryByStateServiceOnFailure(object sender, RESTServiceEventArgs e)
		{
			RemoveGetLotteryServiceListeners();

			AppContent.Instance.GlobalLoader.Hide();

			GenericErrorDataVO errorVO = GenericErrorDataVO.Create().AddHeader("CP_GET_LOTTERY_ERROR_HEADER", true)
																	.AddMessage("CP_GET_LOTTERY_ERROR_BODY", true)
																	.AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication);
			// The URL is read before CleanupGetLotteryService nulls the field.
			errorVO.AddErrorDetails("Failed to get lottery by sign data.")
				.AddErrorURL(m_getLotteryService.URL);
			AppContent.UIFactory.ShowFatalError(errorVO);

			CleanupGetLotteryService();
		}

		private void RemoveGetLotteryServiceListeners()
		{
			if (m_getLotteryService != null)
			{
				m_getLotteryService.OnSuccess -= HandleLotteryByStateServiceOnSuccess;
				m_getLotteryService.OnFailure -= HandleLotteryByStateServiceOnFailure;
			}
		}

		private void CleanupGetLotteryService()
		{
			if (m_getLotteryService != null)
			{
				m_getLotteryService.Dispose();
				m_getLotteryService = null;
			}
		}

		public void RegisterBackBtnOnClicked()
		{
			this.m_abstractView.RemoveListeners();

			AppContent.UIFactory.GoBack();
		}
		
		protected override void CleanupController()
		{
			CleanupListSelectModalController();

			RemoveGetLotteryServiceListeners();

			//Cleanup GetLotteryByStateService
			CleanupGetLotteryService();

			//Cleanup AbstractViewController
			base.CleanupController();
		}
	}
}
