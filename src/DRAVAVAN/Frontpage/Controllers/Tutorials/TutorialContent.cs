using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Controllers.Tutorials
{
	/// <summary>
	/// Fades the tutorial background, header and button in and out.
	/// This class is attached to the prefab.
	/// </summary>
	[Serializable]
	public class TutorialTransitionManager
	{
		/// <summary>
		/// Background, header and button are faded by separate tweens; every method kills the
		/// previous sequence, so only one runs at a time.
		/// </summary>
		[SerializeField]
		public Image BG;

		[SerializeField]
		public CanvasGroup HeaderCanvas;

		[SerializeField]
		public CanvasGroup ButtonCanvas;

		private DG.Tweening.Sequence m_Sequence;

		public void InitTransition()
		{
			// Colour is kept and only alpha set to 0, so BeginTutorial fades from invisible to
			// 0.9.
			BG.color = new Color(BG.color.r, BG.color.g, BG.color.b, 0.0f);
			HeaderCanvas.alpha = 0.0f;
			ButtonCanvas.alpha = 0.0f;
		}

		public DG.Tweening.Sequence BeginTutorial()
		{
			KillSequence();

			m_Sequence = DG.Tweening.DOTween.Sequence();

			m_Sequence.Insert(0, BG.DOFade(0.9f, 0.5f));

			return m_Sequence;
		}

		public DG.Tweening.Sequence BeginTransition()
		{
			KillSequence();

			m_Sequence = DG.Tweening.DOTween.Sequence();

			//Fade In Tutorial Header:
			m_Sequence.Insert(0.5f, HeaderCanvas.DOFade(1.0f, 0.5f));

			return m_Sequence;
		}

		public DG.Tweening.Sequence BeginTransitionComplete()
		{
			KillSequence();

			m_Sequence = DG.Tweening.DOTween.Sequence();

			m_Sequence.Insert(0.5f, ButtonCanvas.DOFade(1.0f, 0.5f));

			return m_Sequence;
		}

		public DG.Tweening.Sequence EndTransition()
		{
			KillSequence();

			m_Sequence = DG.Tweening.DOTween.Sequence();

			// Header and button fade out together between 0.25s and 0.75s.
			m_Sequence.Insert(0.25f, HeaderCanvas.DOFade(0.0f, 0.5f));
			m_Sequence.Insert(0.25f, ButtonCanvas.DOFade(0.0f, 0.5f));

			return m_Sequence;
		}

		public DG.Tweening.Sequence EndTutorial()
		{
			KillSequence();

			m_Sequence = DG.Tweening.DOTween.Sequence();
			// Background fades from its current alpha to 0 over 0.5s.
			m_Sequence.Insert(0.0f, BG.DOFade(0.0f, 0.5f));

			return m_Sequence;
		}

		public void KillSequence()
		{
			if(m_Sequence != null)
			{
				m_Sequence.Kill();
				m_Sequence = null;
			}
		}
	}

	/// <summary>
	/// This code just have the references to the components that we are going to
	/// use on the prefab: the UI part of this tutorial.
	/// </summary>
	public class TutorialContent : AbstractTutorial
	{
		#region Member Variables
		[Header("RectTransform")]
		[SerializeField]
		public RectTransform Visuals;

		[Header("Buttons")]
		[SerializeField]
		public FPLabelButton TutorialBtn;

		[Header("TextMeshProUGUIs")]
		[SerializeField]
		public TextMeshProUGUI TutorialHeaderLbl;

		[SerializeField]
		public TextMeshProUGUI TutorialButtonLbl;

		[Header("TransitionManager")]
		[SerializeField]
		public TutorialTransitionManager TransitionManager;

		[Header("Sequences")]
		[SerializeField]
		public TutorialSequencer TutorialSequencer;
		#endregion

		#region InitData Method
		/// <summary>
		/// This prefab is being loaded after the execution of the controller of the Tutorial
		/// being a lot of instructions which are needing the references. That is why we override 
		/// this method here and notifies to the controller that we are ready through this event: 
		/// </summary>
		/// <param name="_data">Data.</param>
		public override void InitData(object _data)
		{
			// The load data is the controller passed to UIManager.Show, so this cast depends on
			// that caller.
			base.InitData(_data);
			(_data as TutorialController).InitAfterPrefabLoaded(this);
		}
		#endregion
	}
}
