/*
 * Base for loader overlays on the LOADER layer, reference-counting Show and Hide so overlapping
 * callers share one overlay. The first Show activates Holder, subscribes to the per-frame update
 * and calls ChildActualShow. Later Shows only call ChildShow and report shown one frame later.
 * Hide calls ChildHide only when the count reaches zero. The subclass must then call
 * DispatchLoaderHidden, which deactivates Holder, unsubscribes and raises OnLoaderHidden, just as
 * it calls DispatchLoaderShown when its show animation ends.
 */
using System;
using UnityEngine;
using Altetia.UI;
using Altetia.Util;
using Altetia.Events;
using DRAVAVAN.Frontpage;
using Altetia.AssetManagement;

namespace DRAVAVAN.Frontpage.UI
{
	[Altetia.UI.UIRequiredLibrary("LibraryStartupCommonAssets")]
	[Altetia.UI.UIRequiredLibrary("LibraryCommonUIAssets")]
	[Altetia.UI.UILayer("LOADER")]
	public abstract class LoaderGeneric : BaseFrontpageUI
	{
		public event EventHandler OnLoaderShown;
		public event EventHandler OnLoaderHidden;


		[SerializeField]
		public GameObject Holder;


		/// <summary>
		/// Count of Show calls not yet matched by Hide; kept at zero or above.
		/// </summary>
		private int m_RefCount = 0;
		protected Color m_FullAlphaColor;
		protected Color m_NoAlphaColor;


		protected abstract void ChildShow();
		protected abstract void ChildActualShow();
		protected abstract void ChildUpdate();
		protected abstract void ChildHide();


		//	Interface
		#region Interface

		public bool IsShowing
		{
			// Holder stays active until the hide animation completes, so this reads true while
			// fading out.
			get { return Holder.activeSelf; }
		}

		#endregion


		//	Setup and Teardown
		#region Initialisation
		public override void InitData (object _data)
		{
			base.InitData(_data);

			m_RefCount = 0;
			Holder.SetActive(false);

			// Default white colors; subclasses may replace them after calling base.InitData.
			m_FullAlphaColor = new Color(1f, 1f, 1f, 1f);
			m_NoAlphaColor = new Color(1f, 1f, 1f, 0f);
		}
			

		public void Show()
		{
			m_RefCount += 1;
			ChildShow();

			Debug.LogWarning("[LOADER GENERIC] - UP REF COUNT " + m_RefCount);

			if (m_RefCount > 1)
			{
				// Already visible, so no show animation runs, and OnLoaderShown is raised a frame
				// later.
				UpdateUtil.CallLaterFrames(1, DispatchLoaderShown);
				return;
			}

			ActualShow();
		}

		private void ActualShow()
		{
			Debug.LogWarning("[LOADER GENERIC] - ACTUAL SHOW");

			Holder.SetActive(true);

			UpdateUtil.OnUpdate += HandleOnUpdate;

			ChildActualShow();
		}

		void HandleOnUpdate (object _sender, UpdateEventArgs _args)
		{
			// The handler unsubscribes itself once the loader is disposed or Holder is off.
			if (IsDisposed || Holder.activeSelf == false)
			{
				UpdateUtil.OnUpdate -= HandleOnUpdate;
				return;
			}

			ChildUpdate();
		}

		protected void DispatchLoaderShown()
		{
			EventUtil.NotifyEvent(OnLoaderShown, this);
		}



		public void Hide()
		{
			HideBypass();
		}

		private void HideBypass()
		{
			m_RefCount -= 1;
			Debug.LogWarning("[LOADER GENERIC] - DOWN REF COUNT " + m_RefCount);

			// Two Shows then one Hide leave 1 and return; the second Hide reaches 0 and hides. An
			// unmatched Hide clamps to 0 and still runs ChildHide.
			if (m_RefCount <= 0)
			{
				m_RefCount = 0;
			}
			else
			{
				return;
			}

			ChildHide();
		}

		protected void DispatchLoaderHidden()
		{
			Debug.LogWarning("[LOADER GENERIC] - ACTUAL HIDE");

			Holder.SetActive(false);
			UpdateUtil.OnUpdate -= HandleOnUpdate;
			EventUtil.NotifyEvent(OnLoaderHidden, this);
		}


		public void HandleProgressUpdate (object _sender, AssetLibraryLoaderEventArgs _args)
		{
		}


		protected override void DisposeSelf()
		{
			// Drops the update subscription and all event subscribers before the base disposes.
			UpdateUtil.OnUpdate -= HandleOnUpdate;

			OnLoaderShown		= null;
			OnLoaderHidden		= null;

			base.DisposeSelf();
		}
		#endregion
	}
}
