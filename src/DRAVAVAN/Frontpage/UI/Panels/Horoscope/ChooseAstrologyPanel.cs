using System;
using Altetia.Core;
using DRAVAVAN.Frontpage.UI.Controls;
using Altetia.UGUI.Controls;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Panels.Horoscope
{
	/// <summary>
	/// Two buttons that only forward their clicks to the callbacks passed to Init. The panel does
	/// not know what showing a horoscope or a zodiac means.
	/// </summary>
	public class ChooseAstrologyPanel : Panel
	{
		/*===========================================================================
		SERIALIZED ACCESSORS
		=============================================================================*/

		/// <summary>
		/// Button which displays horoscope
		/// </summary>
		[SerializeField]
		private FPButton m_btnShowHoroscope;

		/// <summary>
		/// Button which displays zodiac
		/// </summary>
		[SerializeField]
		private FPButton m_btnShowZodiac;

		//=============================================================================
		// PRIVATE ACCESSORS
		//=============================================================================

		private Action m_actHandleShowHoroscope;
		/// <summary>
		/// Set only by Init. A click before Init invokes a null delegate.
		/// </summary>
		private Action m_actHandleShowZodiac;

		/*===========================================================================
		MONOBEHAVIOUR METHODS
		=============================================================================*/

		public override void Awake()
		{
			base.Awake();

			// Subscribed in Awake, so the buttons are wired before Init runs. DisposeSelf removes
			// both subscriptions.
			m_btnShowHoroscope.OnClick += HandleShowHoroscopeBtnOnClick;
			m_btnShowZodiac.OnClick += HandleShowZodiacBtnOnClick;
		}

		/*===========================================================================
		PUBLIC METHODS
		=============================================================================*/

		/// <summary>
		/// Sets the appropirate callback functions to trigger when showing horoscope or zodiac
		/// information
		/// </summary>
		public void Init(Action handleShowHoroscope, Action handleShowZodiac)
		{
			// A second call to Init replaces the earlier callbacks rather than adding to them.
			m_actHandleShowHoroscope = handleShowHoroscope;
			m_actHandleShowZodiac = handleShowZodiac;
		}

		//=============================================================================
		// PRIVATE METHODS
		//=============================================================================

		/// <summary>
		/// Triggers the callback for handling show horoscope
		/// on click events
		/// </summary>
		private void HandleShowHoroscopeBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Init has to have supplied this callback before the button can be clicked.
			m_actHandleShowHoroscope();
		}

		/// <summary>
		/// Triggers the callback for handling show zodiac
		/// on click events
		/// </summary>
		private void HandleShowZodiacBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_actHandleShowZodiac();
		}

		/// <summary>
		/// Handles dupe listeners and cleanup
		/// </summary>
		protected override void DisposeSelf()
		{
			// Unsubscribing before base disposal keeps a button that outlives this panel from
			// calling back into it.
			m_btnShowHoroscope.OnClick -= HandleShowHoroscopeBtnOnClick;
			m_btnShowZodiac.OnClick -= HandleShowZodiacBtnOnClick;
			base.DisposeSelf();
		}
	}
}
