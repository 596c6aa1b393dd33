/*
 * Runs a three-slide welcome tutorial. The constructor clears the previous view controller stack
 * and builds localised copy for slide indexes 0 to 2. The view reads that copy through the index
 * lookups. Swipes and the next button move m_nCurrentStep and call RefreshUI, which sends
 * ViewIntro the button label and a last-slide flag. Skipping, or pressing next on the last slide,
 * ends the tutorial: first-time users go on to category selection and everyone else returns home.
 */
using UnityEngine;
using System.Collections.Generic;
using Altetia.Events;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Controllers.Views
{
	public class IntroViewController: AbstractViewController
	{
		/// <summary>
		/// Copy keyed by slide index. All three dictionaries must hold keys 0 to m_nTotalSteps-1,
		/// because RefreshUI indexes the button dictionary without checking the key.
		/// </summary>
		private readonly Dictionary<int, string> m_dicHeaderCopyLookup;
		private readonly Dictionary<int, string> m_dicSubHeaderCopyLookup;
		private readonly Dictionary<int, string> m_dicNextBtnCopyLookup;

		private readonly int m_nTotalSteps;
		private int m_nCurrentStep;

		public IntroViewController(): base()
		{
			AppContent.Instance.TrackingManager.TrackEvent("TUTORIAL_WELCOME_START");

			AppContent.UIFactory.ClearPreviewsViewControllerStack();

			m_dicHeaderCopyLookup = new Dictionary<int, string>();
			m_dicSubHeaderCopyLookup = new Dictionary<int, string>();
			m_dicNextBtnCopyLookup = new Dictionary<int, string>();

			m_dicHeaderCopyLookup.Add(0, AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_HEADER_SLIDE_1"));
			m_dicHeaderCopyLookup.Add(1, AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_HEADER_SLIDE_2"));
			m_dicHeaderCopyLookup.Add(2, AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_HEADER_SLIDE_3"));

			m_dicSubHeaderCopyLookup.Add(0, AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SUBHEADER_SLIDE_1"));
			m_dicSubHeaderCopyLookup.Add(1, AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SUBHEADER_SLIDE_2"));
			m_dicSubHeaderCopyLookup.Add(2, AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SUBHEADER_SLIDE_3"));
			
			m_dicNextBtnCopyLookup.Add(0, AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_NEXT_BTN_LBL"));
			m_dicNextBtnCopyLookup.Add(1, AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_NEXT_BTN_LBL"));
			// The last slide uses a different label key from the first two.
			m_dicNextBtnCopyLookup.Add(2, AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_LETS_GO_BTN_LBL"));

			m_nTotalSteps = 3;
			m_nCurrentStep = 0;
		}

		public int CurrentStep
		{
			get { return m_nCurrentStep; }
		}

		public int TotalSteps
		{
			get { return m_nTotalSteps; }
		}

		/// <summary>
		/// Returns string.Empty for any index outside 0 to 2 instead of throwing.
		/// </summary>
		public string GetHeaderCopyByIndex(int index)
		{
			if(m_dicHeaderCopyLookup.ContainsKey(index) == true)
			{
				return m_dicHeaderCopyLookup[index];
			}

			return string.Empty;
		}

		public string GetSubHeaderCopyByIndex(int index)
		{
			if (m_dicSubHeaderCopyLookup.ContainsKey(index) == true)
			{
				return m_dicSubHeaderCopyLookup[index];
			}

			return string.Empty;
		}

		public string GetNextBtnCopyByIndex(int index)
		{
			if (m_dicNextBtnCopyLookup.ContainsKey(index) == true)
			{
				return m_dicNextBtnCopyLookup[index];
			}

			return string.Empty;
		}

		public override void Show()
		{
			Show("ViewIntro.prefab",
				null,
				new string[] { "LibraryAudio", "LibraryCommonUIAssets" });
		}

		protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractView> e)
		{
			base.HandleViewOnComplete(sender, e);

			RefreshUI();

			AppContent.Instance.GlobalLoader.Hide();
		}

		public void HandleSkipBtnOnClick()
		{
			GoToCategorySelectViewController();
		}

		public void HandleSwipeNext()
		{
			// The += inside Min increments first and Min then clamps. From step 2 with 3 steps, 3
			// is clamped back to 2.
			m_nCurrentStep = System.Math.Min(m_nCurrentStep += 1, (m_nTotalSteps - 1));

			RefreshUI();
		}

		public void HandleSwipePrevious()
		{
			// Decrements first, then clamps at 0. From step 0, Max(-1, 0) gives 0.
			m_nCurrentStep = System.Math.Max(m_nCurrentStep -= 1, 0);

			RefreshUI();
		}

		private void RefreshUI()
		{
			(m_abstractView as ViewIntro).RefreshUI(m_dicNextBtnCopyLookup[m_nCurrentStep], (m_nCurrentStep == m_nTotalSteps - 1));
		}

		public void HandleNextBtnOnClick()
		{
			// Unlike the swipes, this step is not clamped. From step 2 it becomes 3, which equals
			// m_nTotalSteps, so the tutorial ends instead of calling RefreshUI with key 3, which
			// does not exist.
			m_nCurrentStep++;

			if (m_nCurrentStep == m_nTotalSteps)
			{
				GoToCategorySelectViewController();
			}
			else
			{
				RefreshUI();
			}
		}

		private void GoToCategorySelectViewController()
		{
			AppContent.Instance.TrackingManager.TrackEvent("TUTORIAL_WELCOME_COMPLETE");

			// First-time users continue to category selection, built with true; all others return
			// to the home screen.
			if (AppContent.Instance.UserData.IsFirstTimeUser == true)
			{
				AppContent.UIFactory.Create(new CategorySelectViewController(true));
			}
			else
			{
				AppContent.UIFactory.GoBackToHome();
			}
		}

		protected override void CleanupController()
		{
			// Clears the previous controller stack again on teardown, as the constructor did.
			AppContent.UIFactory.ClearPreviewsViewControllerStack();

			if (m_dicHeaderCopyLookup != null)
			{
				m_dicHeaderCopyLookup.Clear();
			}

			if (m_dicSubHeaderCopyLookup != null)
			{
				m_dicSubHeaderCopyLookup.Clear();
			}

			if (m_dicNextBtnCopyLookup != null)
			{
				m_dicNextBtnCopyLookup.Clear();
			}

			base.CleanupController();
		}
	}
}
