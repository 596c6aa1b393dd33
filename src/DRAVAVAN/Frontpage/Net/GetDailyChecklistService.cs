/*
 * Fetches the user's daily checklist and stores it on the user data. Before replacing the old
 * checklist, it compares it with the new one to send a one-time tracking event for a newly
 * redeemed step. It also turns certain error codes into path-complete flags.
 */
using System;
using System.Collections.Generic;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;

namespace DRAVAVAN.Frontpage.Net
{
	public class DailyChecklistDataVO : BaseNetDataVO
	{
		public UserDailyChecklistDataVO UserDailyChecklistDataVO;
		
		public DailyChecklistDataVO()
		{
		}
		
		/// <summary>
		/// Reads the checklist from the response's "dailyChecklist" element.
		/// </summary>
		override public void DeserializeData ()
		{
			UserDailyChecklistDataVO = Serialization.DeserializeElementVO<UserDailyChecklistDataVO>("dailyChecklist");
		}
	}
	
	
	
	public class GetDailyChecklistService : BaseFrontpageService
	{
		public bool PathComplete;
		public bool AllPathsComplete;
		public bool ForceHudRefresh;
		public DailyChecklistDataVO DailyChecklistDataVO;
		/// <summary>
		/// Static, so it is shared across instances and stops the same mission event from being
		/// sent twice in a row.
		/// </summary>
		private static string previousMissionStepTracked = string.Empty;

		public GetDailyChecklistService (bool forceHudRefresh = false) : base()
		{
			URL = AppContent.Instance.Environment + "/bonus/daily-checklist";
			ForceHudRefresh = forceHudRefresh;
		}
		
		// return service response data
		protected override bool ValidateResponseData ()
		{
			BaseNetDataVO vo = new DailyChecklistDataVO();
			bool result = ValidateBaseNetDataVO(ref vo);

			if (result)
			{
				DailyChecklistDataVO = vo as DailyChecklistDataVO;
				// TrackProgress compares the stored checklist with the new one, so it must run
				// before the assignment below overwrites it.
				TrackProgress();
				AppContent.Instance.UserData.DailyChecklist = (vo as DailyChecklistDataVO).UserDailyChecklistDataVO;
			}

			// Codes 203 and 204 mean the path is complete and 206 means all paths are; both flags
			// are set even when validation fails.
			PathComplete = (((vo.ErrorCode == 204) || (vo.ErrorCode == 203)) ? true : false);
			AllPathsComplete = ((vo.ErrorCode == 206) ? true : false);

			return result;
		}

		/// <summary>
		/// Finds the first item whose redeemed state differs between the stored and new checklists,
		/// then stops. With path SortOrder 0 and item index 2, the event is "Mission_1_Unlock_Step"
		/// with Step "3". It is tracked only if the item is now redeemed and the name differs from
		/// the last one recorded, and the name is recorded either way.
		/// </summary>
		public void TrackProgress()
		{
			if (this.DailyChecklistDataVO != null)
			{
				string eventName = string.Empty;
				for (int i = 0; i < this.DailyChecklistDataVO.UserDailyChecklistDataVO.DailyChecklistItems.Count; i++)
				{
					if (AppContent.Instance.UserData.DailyChecklist.DailyChecklistItems[i].Redeemed != this.DailyChecklistDataVO.UserDailyChecklistDataVO.DailyChecklistItems[i].Redeemed)
					{
						Dictionary<string,string> parameters = new Dictionary<string, string>();
						parameters.Add("Step",(i+1).ToString());

						eventName = "Mission_" + (this.DailyChecklistDataVO.UserDailyChecklistDataVO.BonusGamePath.SortOrder+1) + "_Unlock_Step";
						if(eventName != GetDailyChecklistService.previousMissionStepTracked)
						{
							if(this.DailyChecklistDataVO.UserDailyChecklistDataVO.DailyChecklistItems[i].Redeemed)
							{
								AppContent.Instance.TrackingManager.TrackEvent(eventName, parameters);
							}
							GetDailyChecklistService.previousMissionStepTracked = eventName;
						}
						break;
					}
				}
			}
		}
		
	}

}
