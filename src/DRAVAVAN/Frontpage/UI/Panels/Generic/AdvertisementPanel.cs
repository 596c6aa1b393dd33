/*
 * Shows a labelled advertisement button and passes its click to an action supplied by the caller.
 * Init sets the label and subscribes. The first click unsubscribes before invoking, so each Init
 * allows one callback, and DisposeSelf removes any subscription still left.
 */
#pragma warning disable 0219, 0414
using DRAVAVAN.Frontpage.UI.Controls;
using UnityEngine;
using TMPro;
using Altetia.UGUI.Controls;
using System;

namespace DRAVAVAN.Frontpage.UI.Panels.Generic
{
	public class AdvertisementPanel : Panel
	{
		#region Inspector
		[SerializeField] private TextMeshProUGUI m_lblAdvertisement = null;
		[SerializeField] private FPButton m_btnAdvertisement = null;
		#endregion

		#region Fields
		private Action m_handleAdvertisementBtnOnClick = null;

		#endregion

		#region monobehaviours
		public override void Awake()
		{
			base.Awake();
		}

		#endregion

		#region Methods
		public void Init(string buttonLabel, Action handleAdvertisementBtnOnClick)
		{
			m_lblAdvertisement.text = buttonLabel;

			m_handleAdvertisementBtnOnClick = handleAdvertisementBtnOnClick;
			m_btnAdvertisement.OnClick += HandleAdvertisementBtOnClick;
		}

		private void HandleAdvertisementBtOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Unsubscribing first means a second tap does nothing until Init is called again.
			m_btnAdvertisement.OnClick -= HandleAdvertisementBtOnClick;
			m_handleAdvertisementBtnOnClick.Invoke();
		}

		protected override void DisposeSelf()
		{
			m_btnAdvertisement.OnClick -= HandleAdvertisementBtOnClick;
			base.DisposeSelf();
		}
		#endregion

	}
}
