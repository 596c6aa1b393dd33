using System;
using Altetia.Core;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using Altetia.UGUI.Controls;

namespace DRAVAVAN.Frontpage.UI.Panels.Horoscope
{
	/// <summary>
	/// A button whose label is the current sign and whose click is passed to a callback, which
	/// opens the sign chooser.
	/// </summary>
	public class ChooseSignPanel : Panel
	{
		/*===========================================================================
		SERIALIZED ACCESSORS
		=============================================================================*/

		/// <summary>
		/// Label which displays the currently selected sign in the btn
		/// </summary>
		[SerializeField]
		private TextMeshProUGUI m_lblCurrentSignBtn;

		/// <summary>
		/// Button which calls dropdown
		/// </summary>
		[SerializeField]
		private FPButton m_btnChooseSign;

		//=============================================================================
		// PROPERTIES
		//=============================================================================

		/// <summary>
		/// Gets or sets the current sign.
		/// </summary>
		/// <value>The current sign.</value>
		public string CurrentSign
		{
			// The label text is the only place the sign is stored, so reading this property
			// returns whatever was last displayed.
			get{ return m_lblCurrentSignBtn.text; }
			set{ m_lblCurrentSignBtn.text = value; }
		}

		//=============================================================================
		// PRIVATE ACCESSORS
		//=============================================================================

		/// <summary>
		/// Callback for when the button to choose a sign has been clicked 
		/// </summary>
		private Action m_handlerChooseSignOnClicked;

		/*===========================================================================
		MONOBEHAVIOUR METHODS
		=============================================================================*/

		public override void Awake()
		{
			base.Awake();

			// Wired in Awake. Init only supplies the handler that this click forwards to.
			m_btnChooseSign.OnClick += HandleChooseSignBtnOnClick;
		}

		/*===========================================================================
		PUBLIC METHODS
		=============================================================================*/

		/// <summary>
		/// Initializes the panel with a dropdown handler and sets the text copy for the btn 
		/// to reflect the current zodiac sign
		/// </summary>
		public void Init(string currentSign, Action handlerChooseSignOnClicked)
		{
			// Does the same as setting CurrentSign. Init must run before any click, or the handler
			// below is null.
			m_lblCurrentSignBtn.text = currentSign;
			m_handlerChooseSignOnClicked = handlerChooseSignOnClicked;
		}

		//=============================================================================
		// PRIVATE METHODS
		//=============================================================================

		/// <summary>
		/// Triggers the callback for handling the btn onclick event
		/// </summary>
		private void HandleChooseSignBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Fails if the handler is null, which happens before Init or after DisposeSelf clears
			// it.
			m_handlerChooseSignOnClicked();
		}

		/// <summary>
		/// Handles dupe listeners and cleanup
		/// </summary>
		protected override void DisposeSelf()
		{
			m_btnChooseSign.OnClick -= HandleChooseSignBtnOnClick;
			// Cleared so the disposed panel no longer holds a reference to the caller's handler.
			m_handlerChooseSignOnClicked = null;
			base.DisposeSelf();
		}
	}
}
