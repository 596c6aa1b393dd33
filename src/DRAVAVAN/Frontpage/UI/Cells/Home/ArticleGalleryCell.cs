/*
 * Shows one image tile and runs a parameterless callback when it is clicked. Init stores the image
 * address and callback, and the listener overrides wire the tile button only when it is assigned.
 */
using DRAVAVAN.Frontpage.UI.Controls;
using UnityEngine;
using UnityEngine.EventSystems;
using Altetia.UGUI.Controls;

namespace DRAVAVAN.Frontpage.UI.Cells.Home
{
	public class ArticleGalleryCell : TexturedCell
	{
		[Header("FPButtons:")]
		[SerializeField]
		FPButton m_btnTile;

		int m_nId;

		System.Action m_handleGalleryCellOnClick = null;

		public ArticleGalleryCell()
		{
		}

		public override void Awake()
		{
			base.Awake();
		}

		public void Init(string imageUrl, System.Action handleGalleryCellOnClick)
		{			
			m_handleGalleryCellOnClick = handleGalleryCellOnClick;
			m_ImageURL = imageUrl;
		}				

		private void HandleTileBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{				
			// A null callback, as ArticleGalleryFullCell passes, makes a click do nothing.
			m_handleGalleryCellOnClick?.Invoke();
		}

		protected override void AddListeners()
		{			
			base.AddListeners();

			// Checks for an unassigned button so cells without one still set up the base
			// listeners.
			if(m_btnTile != null)
			{
				m_btnTile.OnClick += HandleTileBtnOnClick;
			}
		}			

		protected override void RemoveListeners()
		{								
			base.RemoveListeners();

			if(m_btnTile != null)
			{
				m_btnTile.OnClick -= HandleTileBtnOnClick;
			}
		}			

		protected override void DisposeSelf()
		{			
			base.DisposeSelf();
		}
	}
}
