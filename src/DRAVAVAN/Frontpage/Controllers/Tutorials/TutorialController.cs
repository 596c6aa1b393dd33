using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Util;

namespace DRAVAVAN.Frontpage.Controllers.Tutorials
{
	/// <summary>
	/// Runs the tutorial as a chain of tweens: background fade, then for each step header in, step
	/// animation, button in, wait for a tap, step out, save, fade out.
	/// </summary>
	public class TutorialController : AbstractTutorialController
	{
		#region Events
		/// <summary>
		/// Static event, raised from CleanupController when the tutorial is torn down, whether or
		/// not it was finished.
		/// </summary>
		public static event System.EventHandler OnComplete;
		#endregion

		#region Member Variables
		private TutorialContent m_Content;
		#endregion

		#region Tutorial Variables
		private AbstractTutorialSequence m_CurrentTutorialSequence;
		private System.Collections.Generic.List<AbstractTutorialSequence> m_TutorialSequences;
		private int m_SequenceIndex;
		#endregion

		#region On prefab complete
		/// <summary>
		/// This controller is created before the prefab is loaded.
		/// So we need to do some stuff after the prefabs has been loaded.
		/// </summary>
		/// <param name="_data">Data.</param>
		public void InitAfterPrefabLoaded(object _data)
		{
			// Called from TutorialContent.InitData, because the prefab loads after this controller
			// exists.
			m_Content = (TutorialContent)_data;

			//Resizing the visuals of the prefab based on the current aspec ratio
			m_Content.Visuals.localScale = AspectRatioUtil.GetFullScale();

			//Create sequences and init it:
			SetupSequences();

			//at the end of the method, we start the very first animation 
			//of the tutorial:
			m_Content.TransitionManager.BeginTutorial().OnComplete(TriggerNextSequence);

			//Track the beginning of the tutorial:
			AppContent.Instance.TrackingManager.TrackEvent("TUTORIAL_HOWTO_START", null);
		}
		#endregion

		#region Override Methods
		protected override void HandleViewOnComplete(object sender, Altetia.Events.UILoaderEventArgs<AbstractTutorial> e)
        {
			base.HandleViewOnComplete(sender, e);

			// Hidden only after the view has loaded, so the loader covers the whole asset load.
			AppContent.Instance.GlobalLoader.Hide();
        }

		/// <summary>
		/// Triggers the creation of the tutorial.
		/// </summary>
		public override void Show()
		{
			Show("TutorialSequence.prefab", "TUTORIAL", new string[] { "LibraryAudio", "LibraryCommonUIAssets", "LibraryTutorialUIAssets" });
		}
		#endregion

		#region Methods for Setting Sequence
		private void SetupSequences()
		{
			//Make Transition align with initial panel:
			m_Content.TransitionManager.InitTransition();

			//Adding sequences:
			m_SequenceIndex = -1;

			//This is just for logging purposes:
			//Track the sequence being used:
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

			m_TutorialSequences = new System.Collections.Generic.List<AbstractTutorialSequence>();
			// Step order is fixed: Categories, at most one experiment step, TopHUD, BottomHUD,
			// Calendar.
			m_TutorialSequences.Add(m_Content.TutorialSequencer.Categories);
			stringBuilder.Append("Categories");

			//Leanplum - Treatment one - No Partner:
			//Claim Reward || Learn How To Search
			if(AppContent.Instance.LeanplumManager.ShouldShowRewardsPanel() && 
				!AppContent.Instance.LeanplumManager.ShouldShowGuidedSearchPanel() && 
				!AppContent.Instance.LeanplumManager.ShouldShowBothRewardPanels())
			{
				//Track the sequence being used:
				m_TutorialSequences.Add(m_Content.TutorialSequencer.ClaimReward);
				// Chosen only when the rewards panel is on and neither guided search nor
				// both-panels is on.
				stringBuilder.Append(", ClaimReward");
			}
			//Leanplum - Treatment two - Partner:
			//Both: Claim reward and Search Topics
			else if(AppContent.Instance.LeanplumManager.ShouldShowGuidedSearchPanel() || 
				AppContent.Instance.LeanplumManager.ShouldShowBothRewardPanels())
			{
				//Track the sequence being used:
				m_TutorialSequences.Add(m_Content.TutorialSequencer.SearchTopics);
				// Either flag picks SearchTopics; if no flag is on, no experiment step is added.
				stringBuilder.Append(", SearchTopics");
			}

			//Leanplum - Treatment three:
			//Point to the Win HUD bar
			m_TutorialSequences.Add(m_Content.TutorialSequencer.TopHUD);
			stringBuilder.Append(", TopHUD");

			m_TutorialSequences.Add(m_Content.TutorialSequencer.BottomHUD);
			stringBuilder.Append(", BottomHUD");

			m_TutorialSequences.Add(m_Content.TutorialSequencer.Calendar);
			stringBuilder.Append(", Calendar");

			// Example log: "Categories, SearchTopics, TopHUD, BottomHUD, Calendar".
			FPLogger.Log("Tutorial sequence: " + stringBuilder.ToString(), "#0080ff");

			TestTutorialSequence(stringBuilder.ToString());

			//Init sequences:
			foreach(AbstractTutorialSequence sequence in m_TutorialSequences)
			{
				// Every step is initialised up front, including ones that later get skipped as
				// already complete.
				sequence.Init();
			}
		}

		/// <summary>
		/// just for test
		/// </summary>
		/// <param name="tutorialSequence">Tutorial sequence.</param>
		private void TestTutorialSequence(string tutorialSequence)
		{
		}
		#endregion

		#region Tutorial Sequences
		private void EndCurrentSequence()
		{
			// The state is saved after each step's exit animation, so progress survives leaving
			// the app partway through.
			m_CurrentTutorialSequence.EndSequence().OnComplete(()=>
			{
				SaveTutorialState();
				m_Content.TransitionManager.EndTransition().OnComplete(TriggerNextSequence);
			});
		}

		private void TriggerNextSequence()
		{
			// Starts at -1 from SetupSequences, so the first call selects index 0.
			m_SequenceIndex++;

			//Start sequence
			if(m_SequenceIndex < m_TutorialSequences.Count)
			{
				m_CurrentTutorialSequence = m_TutorialSequences[m_SequenceIndex];

				// Finished steps are skipped by recursing; depth is at most the step count, which
				// is five.
				if(m_CurrentTutorialSequence.IsSequenceComplete())
				{
					//Skip this sequence
					TriggerNextSequence();
				}
				else
				{
					//Begin this sequence.
					BeginSequence();
				}
			}
			else //Tutorial Completed.
			{
				// Runs once the index passes the last step, including when every step was already
				// complete.
				m_Content.TransitionManager.EndTutorial().OnComplete(CompleteTutorial);
			}		
		}

		private void BeginSequence()
		{
			m_Content.TutorialHeaderLbl.text = m_CurrentTutorialSequence.GetHeaderCopy();
			m_Content.TutorialButtonLbl.text = m_CurrentTutorialSequence.GetButtonCopy();
			// Each step sets where its header sits on screen.
			m_Content.TutorialHeaderLbl.rectTransform.anchoredPosition = m_CurrentTutorialSequence.HeaderPosition.anchoredPosition;

			m_Content.TransitionManager.BeginTransition().OnComplete(()=>
			{
				m_CurrentTutorialSequence.StartSequence().OnComplete(()=>
				{
					// Tap listeners are added only after the button has faded in, so a tap cannot
					// skip a step mid-animation.
					m_Content.TransitionManager.BeginTransitionComplete().OnComplete(AddListeners);
				});
			});
		}

		private void CompleteTutorial()
		{
			//Track completion of the tutorial:
			AppContent.Instance.TrackingManager.TrackEvent("TUTORIAL_HOWTO_COMPLETE", null);

			// Set before saving so the remote state records the tutorial as finished.
			AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete = true;
			SaveTutorialState();

			ClearSelf();
		}
		#endregion

		#region Method for saving the state of the tutorial
		private void SaveTutorialState()
		{
			SetRemoteUserSettingsService setRemoteUserSettingsService = new SetRemoteUserSettingsService();
            setRemoteUserSettingsService.Call();
		}
		#endregion

		#region Listeners
		private void HandleTutorialBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			// Listeners are removed first so a second tap cannot end the same step twice.
			RemoveListeners();
			EndCurrentSequence();
		}
		#endregion

		#region Helper Methods
		private void AddListeners()
		{
			m_Content.TutorialBtn.IsInteractible = true;
			m_Content.TutorialBtn.OnClick += HandleTutorialBtnOnClick;
		}

		private void RemoveListeners()
		{
			m_Content.TutorialBtn.IsInteractible = false;
			m_Content.TutorialBtn.OnClick -= HandleTutorialBtnOnClick;
		}
		#endregion

		#region Clearing functions
		protected override void CleanupController()
		{
			// m_Content is null before the prefab loads and after cleanup, so the event fires and
			// the tweens are killed at most once.
			if(m_Content != null)
			{
				EventUtil.NotifyEvent(OnComplete, this);
				RemoveListeners();
				m_Content.TransitionManager.KillSequence();
				m_Content = null;
			}

			base.CleanupController();
		}//CleanupController
		#endregion
	}
}
