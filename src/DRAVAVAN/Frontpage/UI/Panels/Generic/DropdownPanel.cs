/*
 * Shows the current selection on a button and forwards clicks to an action supplied by the caller.
 * The click handler is subscribed in Awake and the action is stored by Init, so Init has to run
 * before the first click. DisposeSelf unsubscribes and drops the action.
 */
#pragma warning disable 0219, 0414
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Altetia.UGUI.Controls;
using DG.Tweening;
using DRAVAVAN.Frontpage.UI.Cells.Search;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI.Controls;

namespace DRAVAVAN.Frontpage.UI.Panels.Generic
{
	public class DropdownPanel : Panel
	{
		#region Inspector
		[SerializeField] private TextMeshProUGUI m_lblCurrentSelection = null;
		[SerializeField] private FPButton m_btnDropdown = null;
		#endregion

		#region Properties
		/// <summary>
		/// Write-only; it updates the label without touching the stored action.
		/// </summary>
		public string CurrentSelection
		{
			set { m_lblCurrentSelection.text = value; }
		}
		#endregion

		#region Fields
		private Action m_handlerDropdownOnClicked = null;
		#endregion

		#region monobehaviours
		public override void Awake()
		{
			base.Awake();
			m_btnDropdown.OnClick += HandleDropdownBtnOnClick;
		}
		#endregion

		#region Methods
		public void Init(string currentSelection, Action handleDropDownOnClicked)
		{
			m_lblCurrentSelection.text = currentSelection;
			m_handlerDropdownOnClicked = handleDropDownOnClicked;
		}

		private void HandleDropdownBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Invoked directly, so a click with no stored action throws NullReferenceException.
			m_handlerDropdownOnClicked.Invoke();
		}

		protected override void DisposeSelf()
		{
			m_btnDropdown.OnClick -= HandleDropdownBtnOnClick;
			m_handlerDropdownOnClicked = null;
			base.DisposeSelf();
		}
		#endregion
	}
}
