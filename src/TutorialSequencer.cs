/*
 * Holds the Unity-serialized setup and DOTween animation logic for six tutorial steps: category
 * choice, search topics, top HUD, bottom HUD, calendar and reward claim. Each step is a nested
 * AbstractTutorialSequence subclass exposed as a public field. Init hides the step's canvas and
 * resets its visuals. StartSequence calls KillSequence first and then builds a Sequence that shows
 * the step. EndSequence tracks an event, sets the step's flag on the shared TutorialDataVO and
 * returns a fade-out that deactivates the canvas when it finishes. IsSequenceComplete reads that
 * same flag, and on a successful save the category step raises the static HeadlineCategoryChanged
 * event.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;
using System.Collections;
using Altetia.NetworkREST;

using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;

using DRAVAVAN.Frontpage.UI.Cells.CategorySelect;

using DG.Tweening;

/// <summary>
/// Serializable so the inspector can fill in each step's references; apart from the static event,
/// all behaviour lives in the nested step classes.
/// </summary>
[System.Serializable]
public class TutorialSequencer
{
	#region Declarations

	#region Public Properties/Variables

	#region Exposed Properties/Variables

	#endregion

	#endregion

	#region Serialized Fields

	[SerializeField]
	public TutorialSequenceCategories Categories;
	[System.Serializable]
	public class TutorialSequenceCategories : AbstractTutorialSequence
	{
		[SerializeField]
		public CanvasGroup CategoryCanvas;
		[SerializeField]
		public Transform CellContainer;
		[SerializeField]
		public TutorialCategorySelectCell CategorySelectCell;

		/// <summary>
		/// Filled by Init; EndSequence disables these cells, then clears the list and sets it to
		/// null, so it holds cells only between those two calls.
		/// </summary>
		private List<TutorialCategorySelectCell> m_AllCategoryCells = new List<TutorialCategorySelectCell>();

		/// <summary>
		/// Title of the last selected cell, written by SaveUserHeadlineSelection and later read by
		/// the success handler to build the tracked attribute.
		/// </summary>
		private string userPreferredCategory;

		public override string GetHeaderCopy()
		{
			return AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SEQUENCE_HEADER_CATEGORIES");
		}

		public override bool IsSequenceComplete()
		{
			return AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteCategory;
		}

		public override void Init()
		{
			userPreferredCategory = string.Empty;

			CategoryCanvas.alpha = 0.0f;
			CategoryCanvas.gameObject.SetActive(false);

			// Walks the cached headline categories and creates at most six cells; a cache with
			// fewer entries gives fewer cells, and an empty cache gives none.
			IEnumerator<HeadlineDataVO> iterator = AppContent.Instance.MemCacheManager.HeadlineDataVOIterator;
			int index = 0;
			while (iterator.MoveNext())
			{
				if (index >= 6) break; // shitty hard coded limit 
				
				TutorialCategorySelectCell cell = MonoBehaviour.Instantiate( CategorySelectCell );
				cell.Init(iterator.Current, CellContainer);
				cell.gameObject.SetActive(true);
				m_AllCategoryCells.Add(cell);

				index++;
			}

			// finally, update references to all the cells
			foreach (TutorialCategorySelectCell cell in m_AllCategoryCells)
			{
				// This is a second pass because the list is still growing during the loop above;
				// done inline, the first cell would only see itself.
				cell.UpdateCategoryCellsList(m_AllCategoryCells);
			}
		}

		public override Sequence StartSequence()
		{
			KillSequence();

			CategoryCanvas.gameObject.SetActive(true);

			m_Sequence = DOTween.Sequence();
			// The fade runs from 0.25s to 0.75s on the sequence timeline.
			m_Sequence.Insert(0.25f, CategoryCanvas.DOFade(1.0f, 0.5f));
			return m_Sequence;
		}

		public override Sequence EndSequence()
		{
            AppContent.Instance.TrackingManager.TrackEvent("TUTORIAL_HOWTO_STEP1", null);

            KillSequence();

			// The flag is set whether or not any cell is selected; with no selection no request is
			// sent.
			AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteCategory = true;

			foreach (TutorialCategorySelectCell cell in m_AllCategoryCells)
			{
				// check for the category selected
				if (cell.IsSelected)
				{
					// Each selected cell sends its own request, so if several are selected the
					// last one's title ends up in userPreferredCategory.
					SaveUserHeadlineSelection(cell.DataVO.Id, cell.DataVO.Title);
				}

				cell.DisableCell();
			}

			m_AllCategoryCells.Clear();
			m_AllCategoryCells = null;

			m_Sequence = DOTween.Sequence();
			m_Sequence.Insert(0.1f, CategoryCanvas.DOFade(0.0f, 0.5f).OnComplete(() => {
				CategoryCanvas.gameObject.SetActive(false);
			}));
			return m_Sequence;
		}

		private void SaveUserHeadlineSelection(int id, string title)
		{
			userPreferredCategory = title;

			// User data keeps the title upper-cased, while userPreferredCategory keeps its
			// original casing for the tracked attribute.
			AppContent.Instance.RemoteUserDataVO.PreferredHeadlineCategory = title.ToUpper();
			
			
			AppContent.Instance.RemoteUserDataVO.HasConfiguredHeadline = true;
			
			FPLogger.Log("Saving user selection ... " + id + " " + title, "#0080ff");
			SetHeadlinesService service = new SetHeadlinesService(id);
			// Both handlers are attached before the call so whichever outcome arrives can detach
			// them and dispose the service.
			service.OnSuccess += HandleHeadlineServiceOnSuccess;
			service.OnFailure += HandleHeadlineServiceOnFailure;
			service.CallService(false);
		}

		/// <summary>
		/// On success the service is released, the story-preview and trending tile services are
		/// flagged to ignore cached responses, remote settings are pushed, the category is tracked,
		/// and listeners are told it changed.
		/// </summary>
		private void HandleHeadlineServiceOnSuccess(object sender, RESTServiceEventArgs e)
		{
			SetHeadlinesService service = sender as SetHeadlinesService;
			service.OnSuccess -= HandleHeadlineServiceOnSuccess;
			service.OnFailure -= HandleHeadlineServiceOnFailure;
			service.Dispose();
			service = null;
			
			GetStoryPreviewService.IGNORE_CACHE_RESPONSE = true;
			GetTrendingNowTileService.IGNORE_CACHE_RESPONSE = true;
			
			SetRemoteUserSettingsService remoteService = new SetRemoteUserSettingsService();
			remoteService.Call();
			
			// Lower-cases the whole title and then capitalises only its first character, e.g.
			// "WORLD NEWS" becomes "World news".
			var t = userPreferredCategory.ToLower().ToCharArray();
			t[0] = char.ToUpper(t[0]);
			AppContent.Instance.LeanplumManager.TrackUserAttribute("UFeatureCategory", new string(t));
			
			// The event is static, so subscribers attached through any instance are notified; the
			// null check skips the call when nobody has subscribed.
			if (HeadlineCategoryChanged != null)
				
				EventUtil.NotifyEvent(HeadlineCategoryChanged, null);
		}

		/// <summary>
		/// Failure only releases the service; the preferred category and HasConfiguredHeadline
		/// values already written to user data stay in place.
		/// </summary>
		private void HandleHeadlineServiceOnFailure(object sender, RESTServiceEventArgs e)
		{
			SetHeadlinesService service = sender as SetHeadlinesService;
			service.OnSuccess -= HandleHeadlineServiceOnSuccess;
			service.OnFailure -= HandleHeadlineServiceOnFailure;
			service.Dispose();
			service = null;
		}

		private void refresh()
		{
			CategoryCanvas.gameObject.SetActive(false);
		}
	}

	#region Sidebar Tutorials

	#region Search Topics
	[SerializeField]
	public TutorialSequenceSearchTopics SearchTopics;
	[System.Serializable]
	public class TutorialSequenceSearchTopics : AbstractTutorialSequence
	{
		[SerializeField]
		public CanvasGroup SearchCanvas;
		[SerializeField]
		public TextMeshProUGUI SearchTopicLbl;
		[SerializeField]
		public TextMeshProUGUI searchRewardValueLbl;

		private string[] m_SearchTopics;
		/// <summary>
		/// Index of the next topic to type; it is not reset by Init, so a restarted sequence
		/// carries on from where the loop left off.
		/// </summary>
		private int m_SearchTopicsIndex;

		public override string GetHeaderCopy()
		{
			return AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SEQUENCE_HEADER_SEARCH_TOPICS");
		}

		public override bool IsSequenceComplete()
		{
			return AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteSearchTopics;
		}

		public override void Init()
		{
			SearchCanvas.alpha = 0.0f;
			SearchCanvas.gameObject.SetActive(false);

			SearchTopicLbl.text = string.Empty;

			// Split(',') keeps any spaces around commas, so "a, b" yields "a" and " b".
			m_SearchTopics = AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SEQUENCE_LIST_SEARCH_TOPICS").Split(',');
			searchRewardValueLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SEQUENCE_SEARCH_TOPICS_REWARD");

		}

		public override Sequence StartSequence()
		{
			KillSequence();

			SearchCanvas.gameObject.SetActive(true);

			m_Sequence = DOTween.Sequence();
			m_Sequence.Insert(0.25f, SearchCanvas.DOFade(1.0f, 0.5f));
			// Only this first typing tween belongs to m_Sequence; the repeats it schedules are
			// separate tweens on the label.
			m_Sequence.Insert(1.0f, DOLoopSearchTopics(m_SearchTopics[m_SearchTopicsIndex]));
			return m_Sequence;
		}

		/// <summary>
		/// Advances the index before typing, wrapping to 0 at the end; with three topics and index
		/// 2, it types topic 2 and sets the index to 0 for the next pass. Each pass waits 0.1s,
		/// types over 0.75s, holds 1s, fades over 0.75s and then calls itself again, with no end of
		/// its own.
		/// </summary>
		private Tweener DOLoopSearchTopics(string topic)
		{
			m_SearchTopicsIndex++;
			if (m_SearchTopicsIndex >= m_SearchTopics.Length) m_SearchTopicsIndex = 0;

			SearchTopicLbl.text = string.Empty;
			SearchTopicLbl.alpha = 1.0f;
			return SearchTopicLbl.DOText(topic, 0.75f).SetDelay(0.1f).SetEase(Ease.Linear).OnComplete(() => {
				SearchTopicLbl.DOFade(0.0f, 0.75f).SetDelay(1.0f).OnComplete(() => {
					DOLoopSearchTopics(m_SearchTopics[m_SearchTopicsIndex]);
				});
			});
		}

		public override Sequence EndSequence()
		{
			AppContent.Instance.TrackingManager.TrackEvent("TUTORIAL_HOWTO_STEP2", null);

			KillSequence();

			AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteSearchTopics = true;

			m_Sequence = DOTween.Sequence();
			m_Sequence.Insert(0.1f, SearchCanvas.DOFade(0.0f, 0.5f).OnComplete(() => {
				SearchCanvas.gameObject.SetActive(false);
			}));
			return m_Sequence;
		}

		/// <summary>
		/// Kills every tween targeting the label first, because that is the only thing that stops
		/// the self-repeating topic loop.
		/// </summary>
		public override void KillSequence()
		{
			DOTween.Kill(SearchTopicLbl);
			base.KillSequence();
		}
	}
	#endregion

	#region Hud
	[SerializeField]
	public TutorialSequenceTopHUD TopHUD;
	[System.Serializable]
	public class TutorialSequenceTopHUD : AbstractTutorialSequence
	{
		[SerializeField]
		public RectTransform BG;
		[SerializeField]
		public CanvasGroup HandCanvas;
		[SerializeField]
		public RectTransform Hand;
		[SerializeField]
		public RectTransform HandStartPos;
		[SerializeField]
		public RectTransform HandEndPos;

		public override string GetHeaderCopy()
		{
			return AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SEQUENCE_HEADER_TOP_HUD");
		}

		public override bool IsSequenceComplete()
		{
			return AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteTopHUD;
		}

		public override void Init()
		{
			HandCanvas.alpha = 0.0f;
			Hand.anchoredPosition = HandStartPos.anchoredPosition;

			HandCanvas.gameObject.SetActive(false);
		}

		public override Sequence StartSequence()
		{
			KillSequence();

			// Re-running Init puts the hand back at its start position and alpha 0, so every
			// playback starts from the same state.
			Init();

			HandCanvas.gameObject.SetActive(true);

			m_Sequence = DOTween.Sequence();

			// The top offset is tweened through a captured local from its current value to -124,
			// and OnUpdate copies it into offsetMax.y while keeping x. EndSequence does not
			// restore it.
			float offset = BG.offsetMax.y;

			// transition background
			m_Sequence.Insert(0.25f, DOTween.To(() => offset, value => offset = value,-124.0f, 0.5f).OnUpdate(() => {
				BG.offsetMax = new Vector2(BG.offsetMax.x, offset);
			}));
			
			m_Sequence.Insert(0.75f, HandCanvas.DOFade(1.0f, 0.5f));
			// Timeline: the background moves from 0.25s to 0.75s, the hand fades in from 0.75s to
			// 1.25s, then slides from 1.5s to 2.0s with an in-out ease.
			m_Sequence.Insert(1.5f, Hand.DOAnchorPos(HandEndPos.anchoredPosition, 0.5f).SetEase(Ease.InOutQuad));
			return m_Sequence;
		}

		public override Sequence EndSequence()
		{
			AppContent.Instance.TrackingManager.TrackEvent("TUTORIAL_HOWTO_STEP3", null);

			KillSequence();

			AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteTopHUD = true;

			m_Sequence = DOTween.Sequence();
			m_Sequence.Insert(0.0f, HandCanvas.DOFade(0.0f, 0.5f).OnComplete(() => {
				HandCanvas.gameObject.SetActive(false);
			}));
			return m_Sequence;
		}
	}

	[SerializeField]
	public TutorialSequenceBottomHUD BottomHUD;
	[System.Serializable]
	public class TutorialSequenceBottomHUD : AbstractTutorialSequence
	{
		[SerializeField]
		public RectTransform BG;
		[SerializeField]
		public CanvasGroup HandCanvas;
		[SerializeField]
		public RectTransform Hand;
		[SerializeField]
		public RectTransform HandStartPos;
		[SerializeField]
		public RectTransform HandEndPos;

		public override string GetHeaderCopy()
		{
			return AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SEQUENCE_HEADER_BOTTOM_HUD");
		}

		public override bool IsSequenceComplete()
		{
			return AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteBottomHUD;
		}

		public override void Init()
		{
			HandCanvas.alpha = 0.0f;
			Hand.anchoredPosition = HandStartPos.anchoredPosition;

			HandCanvas.gameObject.SetActive(false);
		}

		public override Sequence StartSequence()
		{
			KillSequence();

			Init();

			// Unlike the top HUD, the hand also takes the start marker's rotation.
			Hand.localRotation = HandStartPos.localRotation;

			HandCanvas.gameObject.SetActive(true);

			m_Sequence = DOTween.Sequence();

			// Same technique as the top HUD, but the bottom offset goes to 140 and is written into
			// offsetMin.y. The hand then slides from 1.25s to 1.65s using the default ease.
			float offset = BG.offsetMin.y;

			// transition background
			m_Sequence.Insert(0.25f, DOTween.To(() => offset, value => offset = value, 140.0f, 0.5f).OnUpdate(() => {
				BG.offsetMin = new Vector2(BG.offsetMin.x, offset);
			}));
			m_Sequence.Insert(0.75f, HandCanvas.DOFade(1.0f, 0.5f));
			m_Sequence.Insert(1.25f, Hand.DOAnchorPos(HandEndPos.anchoredPosition, 0.4f));

			return m_Sequence;
		}

		public override Sequence EndSequence()
		{
			AppContent.Instance.TrackingManager.TrackEvent("TUTORIAL_HOWTO_STEP4", null);

			KillSequence();

			AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteBottomHUD = true;

			m_Sequence = DOTween.Sequence();
			m_Sequence.Insert(0.0f, HandCanvas.DOFade(0.0f, 0.5f).OnComplete(() => {
				HandCanvas.gameObject.SetActive(false);
			}));
			return m_Sequence;
		}
	}
	#endregion

	#region Calendar
	[SerializeField]
	public TutorialSequenceCalendar Calendar;
	[System.Serializable]
	public class TutorialSequenceCalendar : AbstractTutorialSequence
	{
		[SerializeField]
		public CanvasGroup CalendarCanvas;
		[SerializeField]
		public List<Image> CheckMarks;

		public override string GetHeaderCopy()
		{
			return AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SEQUENCE_HEADER_CALENDAR");
		}

		/// <summary>
		/// Only this step overrides the button copy; the other steps use whatever the base class
		/// returns.
		/// </summary>
		public override string GetButtonCopy() {
			return AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SEQUENCE_BUTTON_LETS_GO");
		}

		public override bool IsSequenceComplete()
		{
			return AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteCalendar;
		}

		public override void Init()
		{
			CalendarCanvas.alpha = 0.0f;

			for (int i = 0; i < CheckMarks.Count; i++)
			{
				// Check marks start at zero scale so StartSequence can pop them in.
				CheckMarks[i].rectTransform.localScale = Vector3.zero;
			}

			CalendarCanvas.gameObject.SetActive(false);
		}

		public override Sequence StartSequence()
		{
			KillSequence();

			CalendarCanvas.gameObject.SetActive(true);

			m_Sequence = DOTween.Sequence();

			// fade in bg
			m_Sequence.Insert(0.25f, CalendarCanvas.DOFade(1.0f, 0.5f));

			for (int i = 0; i < CheckMarks.Count; i++)
			{
				// Staggered 0.15s apart: mark 0 starts at 1.0s, mark 1 at 1.15s and mark 2 at
				// 1.30s. Each scales over 0.25s with an OutBack overshoot.
				m_Sequence.Insert(1.0f + i * 0.15f, CheckMarks[i].rectTransform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack));
			}

			return m_Sequence;
		}

		public override Sequence EndSequence()
		{
			AppContent.Instance.TrackingManager.TrackEvent("TUTORIAL_HOWTO_STEP5", null);

			KillSequence();

			AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteCalendar = true;

			m_Sequence = DOTween.Sequence();
			m_Sequence.Insert(0.25f, CalendarCanvas.DOFade(0.0f, 0.5f).OnComplete(() => {
				CalendarCanvas.gameObject.SetActive(false);
			}));

			return m_Sequence;
		}

		public override void KillSequence()
		{
			// The check-mark tweens are killed by target before the base call.
			for (int i = 0; i < CheckMarks.Count; i++)
			{
				DOTween.Kill(CheckMarks[i].rectTransform);
			}

			base.KillSequence();
		}
	}
	#endregion
	#endregion

	#region Claim Section
	[SerializeField]
	public TutorialSequenceClaimReward ClaimReward;
	[System.Serializable]
	public class TutorialSequenceClaimReward : AbstractTutorialSequence
	{
		[SerializeField]
		public CanvasGroup RewardCanvas;
		[SerializeField]
		public TextMeshProUGUI claimRewardValueLbl;

		public override string GetHeaderCopy()
		{
			return AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SEQUENCE_HEADER_CLAIM_REWARD");
		}

		public override bool IsSequenceComplete()
		{
			return AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteClaimReward;
		}

		public override void Init()
		{
			RewardCanvas.alpha = 0.0f;
			RewardCanvas.gameObject.SetActive(false);
			// The reward label is filled from localized copy each time Init runs.
			claimRewardValueLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SEQUENCE_CLAIM_REWARD");
		}

		public override Sequence StartSequence()
		{
			KillSequence();

			RewardCanvas.gameObject.SetActive(true);

			m_Sequence = DOTween.Sequence();

			// fade in bg
			m_Sequence.Insert(0.25f, RewardCanvas.DOFade(1.0f, 0.5f));

			return m_Sequence;
		}

		public override Sequence EndSequence()
		{
			AppContent.Instance.TrackingManager.TrackEvent("TUTORIAL_HOWTO_STEP2", null);

			KillSequence();

			AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsCompleteClaimReward = true;

			m_Sequence = DOTween.Sequence();
			m_Sequence.Insert(0.1f, RewardCanvas.DOFade(0.0f, 0.5f).OnComplete(() => {
				RewardCanvas.gameObject.SetActive(false);
			}));


			return m_Sequence;
		}
	}
	#endregion

	#endregion
	#endregion Serialized Fields

	#region Methods
	#region Constructors/Destructors

	#endregion
	
	#region Public Functions

	#region Event Pool
	/// <summary>
	/// Static, so it is shared by every TutorialSequencer instance; DisposeEvent drops all
	/// subscribers at once by setting it to null.
	/// </summary>
	public static event EventHandler HeadlineCategoryChanged;
	public static void DisposeEvent()
	{
		HeadlineCategoryChanged = null;
	}
	#endregion
	#endregion

	#endregion

	#region Private Functions
	#endregion
}
