/*
 * Shows up to six celebrity cells for a horoscope sign, each opening an image gallery modal when
 * tapped. RefreshHoroscope clears the old cells, sets the heading and adds new cells. The one open
 * gallery controller is kept in a field and released when it closes or when the panel is disposed.
 */
using System;
using System.Collections.Generic;
using TMPro;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Horoscope;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Panels.Horoscope
{
    public class AstrologyCelebrityPanel : Panel
    {
        [Header("RectTransform")]
        [SerializeField] private RectTransform m_celebrityAstrologyPanel;
		
        [Header("TextMeshProUGUIs")]
        [SerializeField] private TextMeshProUGUI m_lblCelebrityAstrology;

        private List<CelebrityHoroscopeCell> m_lstCelebrityCells;
		
        // Modal Controller Dependencies
        private ArticleGalleryModalController m_articleGalleryModalController;
        
		#region Constructors
		public override void Awake()
		{
			base.Awake();
			m_lstCelebrityCells = new List<CelebrityHoroscopeCell>();
		}
		#endregion
		
		public void AddCelebrity(string celebrityName, long celebrityBirthday, string imageURL, Action handleShowCelebrityPictures)
		{
			CelebrityHoroscopeCell cell = Cell.Create("HoroscopeCellCelebrity.prefab") as CelebrityHoroscopeCell;
			cell.Init(celebrityName, celebrityBirthday, imageURL, handleShowCelebrityPictures);
			cell.SetContentPanel(m_celebrityAstrologyPanel.transform);
			m_lstCelebrityCells.Add(cell);
		}
		
		public void RefreshHoroscope(string currentSign, List<CelebrityHoroscopeDataVO> celebrityHoroscopeData)
		{
			ClearCells();
			// The heading is the sign followed by " Celebrities", so "Leo" gives "Leo
			// Celebrities".
			m_lblCelebrityAstrology.text = currentSign + " Celebrities";
			
			for(int i = 0; i < celebrityHoroscopeData.Count; i++)
			{
				// Only the first six entries make cells: a list of 10 gives 6.
				if(i < 6)
				{
					// Name and images are copied into locals on each pass, so each click handler
					// opens its own celebrity's gallery.
					string celebrityName = celebrityHoroscopeData[i].Name;
					List<ContentGalleryDataVO> contentGalleryDataVO = celebrityHoroscopeData[i].Images;
					// The thumbnail is the first image's link, so each shown entry needs at least
					// one image.
					AddCelebrity(celebrityName, celebrityHoroscopeData[i].Birthday, celebrityHoroscopeData[i].Images[0].Link, () => 
					{
						m_articleGalleryModalController = new ArticleGalleryModalController(celebrityName, celebrityName, contentGalleryDataVO);
						// Listening for close lets the controller be unsubscribed and cleared from
						// the factory once it is dismissed.
						m_articleGalleryModalController.OnClosed += HandleArticleGalleryModalControllerOnClosed;
						AppContent.UIFactory.Create(m_articleGalleryModalController);
					});
				}
			}
		}
        
		private void HandleArticleGalleryModalControllerOnClosed(object sender)
		{
			CleanupArticleGalleryModalController();
		}
        
		private void CleanupArticleGalleryModalController()
		{
			// The null check lets this run from both the close handler and DisposeSelf without
			// releasing the controller twice.
			if (m_articleGalleryModalController != null) 
			{
				m_articleGalleryModalController.OnClosed -= HandleArticleGalleryModalControllerOnClosed;
				AppContent.UIFactory.Clear(m_articleGalleryModalController);
				m_articleGalleryModalController = null;
			}
		}
		
		public void ClearCells()
		{
			foreach (CelebrityHoroscopeCell cell in m_lstCelebrityCells)
			{			
				// Destroys the cell objects, then empties the list so a refresh starts with no
				// cells.
				Destroy(cell.gameObject);
			}
			
			m_lstCelebrityCells.Clear();
		}
		
		protected override void DisposeSelf()
        {
			// The gallery is released before the cells are destroyed.
			CleanupArticleGalleryModalController();
			ClearCells();
			
			m_articleGalleryModalController = null;
			
            base.DisposeSelf();
        }
    }
}
