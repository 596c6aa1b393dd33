/*
 * Hosts feature cells inside a content panel and fades the panel in. Awake makes the canvas group
 * transparent. AnimateIn then fades it over one second after a delay on the first lobby visit, or
 * shows it at once on later visits. AddFeature creates, initialises and parents each cell and
 * returns it to the caller.
 */
#pragma warning disable 0219, 0414
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI.Panels.Home
{
	public class FeaturesPanel : Panel
	{
		#region Inspector

		[SerializeField] private Transform m_contentPanel = null;
		[SerializeField] private ScrollRect m_panelScrollRect = null;
		#endregion

		#region monobehaviours
		public override void Awake()
		{
			base.Awake();

			m_uiCanvasGroup.alpha = 0.0f;
		}
		#endregion
		
		#region Methods
		public void AnimateIn(float delay)
		{
			if (m_bCanvasGroupExists)
			{
				if (!AppContent.Instance.HasSeenLobby)
				{
					m_uiCanvasGroup.DOFade(1.0f, 1.0f).SetEase(Ease.OutQuad).SetDelay(delay);
				}
				else
				{
					m_uiCanvasGroup.alpha = 1.0f;
				}
			}
		}

		public FeaturesCell AddFeature(string action, string imgUrl, string defaultImgUrl, Action<string> btnOnClickHandler, bool hasShimmer, bool isDRAVAVANRewards, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
		{
			// The cell is returned so callers can keep it; the panel keeps no list of its own.
			FeaturesCell cell = Cell.Create("HomeCellFeatures.prefab") as FeaturesCell;
			cell.Init(action, imgUrl, defaultImgUrl, btnOnClickHandler, hasShimmer, isDRAVAVANRewards, sr, refreshBehaviour);
			cell.SetContentPanel(m_contentPanel);

			return cell;
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
		#endregion

	}
}
