/*
 * Error popup whose buttons each map to an action value object: a click removes the listeners,
 * stores that button's action and calls ClearSelf, and the stored action runs in PlayOutComplete,
 * after the base PlayOutComplete has run.
 */
using DRAVAVAN.Frontpage.Controllers.Errors;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI.Controls;
using Altetia.UGUI.Controls;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Object = System.Object;

namespace DRAVAVAN.Frontpage.UI
{
	public class ErrorGeneric : AbstractError
	{
		[SerializeField]
		public TextMeshProUGUI TitleLbl;
		[SerializeField]
		public TextMeshProUGUI BodyLbl;

		[SerializeField]
		public RectTransform ActionButtonsParent;
		[SerializeField]
		public FPLabelButton ReferenceActionBtn;

		private GenericErrorController m_Controller;

		private Action buttonAction;
		private Dictionary<FPLabelButton, ErrorGenericActionVO> m_ActionMapping;

		public override void InitData(Object _data)
		{

		}

		#region event handlers
		private void HandleActionBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Listeners are removed first so a second click during the exit animation cannot
			// change the chosen action.
			RemoveListeners();
			FPLabelButton senderBtn = (FPLabelButton)sender;
			// A button missing from the mapping leaves buttonAction as it was.
			if (m_ActionMapping.ContainsKey(senderBtn))
			{
				buttonAction = m_ActionMapping[senderBtn].BtnAction;
			}
			ClearSelf();
		}

		#endregion event handlers

		public override void PlayOutComplete()
		{
			base.PlayOutComplete();

			if (buttonAction != null)
			{
				buttonAction();
			}
		}

		protected override void AddListeners()
		{
			foreach (var pair in m_ActionMapping)
			{
				pair.Key.OnClick += HandleActionBtnOnClick;
			}
		}

		protected override void RemoveListeners()
		{
			if (m_ActionMapping == null)
			{
				return;
			}
			foreach (var pair in m_ActionMapping)
			{
				pair.Key.OnClick -= HandleActionBtnOnClick;
			}
		}

		protected override void DisposeSelf()
		{
			RemoveListeners();

			if (m_ActionMapping != null)
			{
				foreach (var pair in m_ActionMapping)
				{
					// Clearing each stored action drops the references held by the value objects
					// before the map is released.
					pair.Value.BtnAction = null;
				}
				m_ActionMapping.Clear();
				m_ActionMapping = null;
			}
			m_Controller = null;
			base.DisposeSelf();
		}
	}
}
