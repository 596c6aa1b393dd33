using System;
using DG.Tweening;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.UI.Panels.Home;
using DRAVAVAN.Frontpage.UI.State;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Altetia.UGUI.Controls;
using Altetia.Util;
using TMPro;

namespace DRAVAVAN.Frontpage.UI.Cells.Home
{
	/// <summary>
	/// Home-screen category tile. Pointer and drag events go to the current CategoryTileState,
	/// which is swapped between normal and editable when the panel changes mode.
	/// </summary>
	public class CatagoryTileHomeCell : Cell, IBeginDragHandler, IDragHandler, IEndDragHandler, IComparable, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		/// <summary>
		/// Seconds the pointer must stay down, with no drag, before the state gets a long press.
		/// </summary>
		public const float PRESS_TIME = 1.00f;

		/************ FIELDS **************/
		#region Fields
		#region Text MeshPro UGUI fields
		[SerializeField]
		[Header ("TextMeshProUGUIs:")] private TextMeshProUGUI m_lblTitle;
		#endregion

		#region GameObject fields
		[Header("GameObjects:")]
		[SerializeField] private GameObject m_goLoader;
        [SerializeField] private GameObject m_goGreyBg;
		#endregion

        #region Transforms fields
        [Header("Transforms:")]
        [SerializeField] private RectTransform m_CellContent;
        #endregion

        #region Buttons fields
        [Header("Buttons:")]
        [SerializeField] private FPButton m_btnClose;        
        #endregion

        #region RawImage fields
		[SerializeField]
		[Header ("RawImages:")] private RawImage m_uiCellRawImage;
		#endregion

		private CatagoryTilePanel m_categoryTilePanel;
		private Action<string, string, int> m_btnClickHandler;
        private GetTextureFromURLService m_getTextureService;
		private Texture2D m_LoadedTexture;
		private ScrollRect m_mainScrollRect;
        private CanvasGroup m_uiCanvasGroup;
        protected bool m_bCanvasGroupExists;

		private int m_nTileId;
		private int m_nCategoryId;
		private bool isEditing;
		private float m_fElapsedTime;
		private string m_strAction;
		private string m_strCategoryName;
		private bool m_bIsPointerDown;
		private CategoryTileState m_currentState;
		private Action<CatagoryTileHomeCell> m_handleTileCloseBtnOnClick;
		private Vector2 m_vInitialAnchoredPos;
		private Vector3 m_vInitialRotation;
		private ScrollRect scrollRect;
		private PullToRefreshBehaviour pullToRefreshBehaviour;
		private bool pullToRefreshActivated;
		private Vector2 startDragPos;
        private Vector2 endDragPos;

		#endregion
		/************ METHODS **************/
		#region Methods

		#region Public Methods
        /// <summary>
        /// Animates the in.
        /// </summary>
        /// <param name="delay">Delay.</param>
        public void AnimateIn(float delay)
        {
            // Without a CanvasGroup no fade or slide runs and the cell's alpha is never set here.
            if (m_bCanvasGroupExists)
            {
                // The slide and fade run only until the lobby has been seen. After that the cell
                // just appears.
                if (!AppContent.Instance.HasSeenLobby)
                {
                    m_uiCanvasGroup.DOKill(false);
                    m_uiCanvasGroup.DOFade(1f, 0.75f).SetEase(Ease.OutSine).SetDelay(delay);

                    // Moves the content 800 units left so that it slides back to its stored X.
                    // m_vInitialAnchoredPos is read here but never assigned in this class, so the
                    // target is whatever value it holds.
                    m_CellContent.anchoredPosition += new Vector2(-800f, 0f);
                    // Kills any running tween first, so a second call does not leave two tweens
                    // fighting over the position.
                    m_CellContent.DOKill(false);
                    m_CellContent.DOAnchorPosX(m_vInitialAnchoredPos.x, 0.75f).SetEase(Ease.OutExpo).SetDelay(delay);
                }
                else
                {
                    m_uiCanvasGroup.alpha = 1f;
                }
            }
        }

		/// <summary>
		/// Gets the tile identifier.
		/// </summary>
		/// <value>The tile identifier.</value>
		public int TileId {
			get {
				return m_nTileId;
			}
		}
		/// <summary>
		/// Gets the name of the category.
		/// </summary>
		/// <value>The name of the category.</value>
		public string CategoryName {
			get {
				return m_strCategoryName;
			}
		}
		/// <summary>
		/// Gets the action.
		/// </summary>
		/// <value>The action.</value>
		public string Action {
			get {
				return m_strAction;
			}
		}
		/// <summary>
		/// Gets the category identifier.
		/// </summary>
		/// <value>The category identifier.</value>
		public int CategoryId {
			get {
				return m_nCategoryId;
			}
		}

		/// <summary>
		/// Switchs to normal state.
		/// </summary>
		public void SwitchCellToNormalState()
		{
            // Returns early when the cell is already normal, so a repeated call does not restart
            // the scale tween or build another state object.
            if(IsDisposed || !isEditing)
                return;
            
			isEditing = false;
			// Completes any running pulse tween before scaling back to 1. Once isEditing is false,
			// that pulse chain stops at its next callback.
			transform.DOKill (true);
			transform.DOScale (1, 0.5f).SetEase (Ease.InOutSine);
			m_btnClose.gameObject.SetActive (false);
			m_currentState = new CategoryTileNormalState (this);
		}
		/// <summary>
		/// Switchs to editing state.
		/// </summary>
		public void SwitchCellToEditingState()
		{
			if (isEditing)
				return;

			isEditing = true; 
			// Each tile waits a random 0 to 1 second before it starts pulsing, so tiles in edit
			// mode wobble out of step. If the mode has changed by then, the guard in
			// AnimateCellShrink stops it.
			UpdateUtil.CallLaterSeconds (UnityEngine.Random.Range(0.0f, 1.0f), () => {
				AnimateCellShrink ();
			});
			m_btnClose.gameObject.SetActive (true);
			m_currentState = new CategoryTileEditableState (this);
		}

		/// <summary>
		/// Animates the cell grow.
		/// </summary>
		private void AnimateCellGrow()
        {
            // Grow and shrink call each other through OnComplete. This check is the only way the
            // loop ends, after dispose or when editing stops.
            if(IsDisposed || !isEditing)
                return;
            
			// With the shrink below, this gives an endless pulse between 0.95 and 1 scale, with
			// 0.5 s for each half.
			transform.DOScale (1, 0.5f).SetEase (Ease.InOutSine).OnComplete (AnimateCellShrink);    
		}

		/// <summary>
		/// Animates the cell shrink.
		/// </summary>
		private void AnimateCellShrink()
        {
            if(IsDisposed || !isEditing)
                return;
            
			transform.DOScale (0.95f, 0.5f).SetEase (Ease.InOutSine).OnComplete (AnimateCellGrow);            
		}
		/// <summary>
		/// Switchs to normal state.
		/// </summary>
		public void SwitchToNormalState()
		{
			// Asks the panel to change mode, so that every tile switches, not only this one.
			m_categoryTilePanel.SwitchToNormalState ();
		}
		/// <summary>
		/// Switchs to editing state.
		/// </summary>
		public void SwitchToEditingState()
		{
			m_categoryTilePanel.SwitchToEditingState ();
		}

		#endregion

		#region Overrides from DRAVAVAN.Frontpage.UI.Cells.Cell
        /// <summary>
        /// Awake this instance.
        /// </summary>
        public override void Awake ()
		{
			// Hidden until AnimateIn runs. Cells start in the normal state.
			base.Awake ();
			isEditing = false;
            m_uiCanvasGroup = transform.GetComponent<CanvasGroup>();
            m_bCanvasGroupExists = m_uiCanvasGroup != null;
            if (m_bCanvasGroupExists)
                m_uiCanvasGroup.alpha = 0;
			m_currentState = new CategoryTileNormalState (this);
		}

		/// <summary>
		/// Init the specified tileId, tileTitle, imageUrl, roundCornered, maskable, delayToShow, btnOnClickHandler, mainScrollRect, onClickScrollView and categoryTilePanel.
		/// </summary>
		/// <param name="tileId">Tile identifier.</param>
		/// <param name="tileTitle">Tile title.</param>
		/// <param name="imageUrl">Image URL.</param>
		/// <param name="action">Action.</param>
		/// <param name="categoryId">Category identifier.</param>
		/// <param name="btnOnClickHandler">Button on click handler.</param>
		/// <param name="mainScrollRect">Main scroll rect.</param>
		/// <param name="categoryTilePanel">Category tile panel.</param>
		/// <param name="handleTileCloseBtnOnClick">Handle tile close button on click.</param>
		/// <param name="sr">Sr.</param>
		/// <param name="refreshBehaviour">Refresh behaviour.</param>
		public void Init(
			int tileId,
			string tileTitle,
			string imageUrl,
			string action,
			int categoryId,
			Action<string, string, int> btnOnClickHandler,
			ScrollRect mainScrollRect,
			CatagoryTilePanel categoryTilePanel,
			Action<CatagoryTileHomeCell> handleTileCloseBtnOnClick,
			ScrollRect sr,
			PullToRefreshBehaviour refreshBehaviour)
		{
			m_nTileId = tileId;
			m_strAction = action;
			m_lblTitle.text = tileTitle;
			m_strCategoryName = tileTitle;
			m_btnClickHandler = btnOnClickHandler;
			m_categoryTilePanel = categoryTilePanel;
			m_mainScrollRect = mainScrollRect;
			m_nCategoryId = categoryId;
			m_handleTileCloseBtnOnClick = handleTileCloseBtnOnClick;
			m_btnClose.OnClick += HandleCloseBtnOnClick;
			scrollRect = sr;
			pullToRefreshBehaviour = refreshBehaviour;
			pullToRefreshActivated = false;

            // The service is built without a target image. The texture is applied to the RawImage
            // by hand in the success handler.
            m_getTextureService = new GetTextureFromURLService(imageUrl, null);
            m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
            m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;
            m_getTextureService.StartDownload();
		}

		private void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_handleTileCloseBtnOnClick(this);
		}

		/// <summary>
		/// Handles the get texture from UR lon failed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">The event data.</param>
		private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
        {
            if(IsDisposed)
                return;
            
            // Unsubscribes before disposing, so a later event from the service cannot reach a
            // handler on this cell.
            RemoveGetTextureServiceListeners();
			m_goLoader.SetActive (false);
			// On failure the image and the grey background are both hidden, which leaves only the
			// title.
			m_uiCellRawImage.gameObject.SetActive (false);
            m_goGreyBg.SetActive(false);            
            CleanupGetTextureService();
		}

		/// <summary>
		/// Handles the get texture from UR lon success.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">The event data.</param>
		private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            if(IsDisposed)
                return;
            
            // Kept so that DisposeSelf can destroy the texture. This cell owns it.
            m_LoadedTexture = m_getTextureService.Texture2D;
            RemoveGetTextureServiceListeners();
			m_goLoader.SetActive (false);
			m_uiCellRawImage.texture = m_getTextureService.Texture2D;
			float width = m_uiCellRawImage.rectTransform.rect.width;
			float height = m_uiCellRawImage.rectTransform.rect.height;
			// Scales the image so that its smaller overflow fits the rect exactly while keeping
			// the texture's aspect. Example: a 300x200 rect with a 600x500 texture gives an offset
			// of min(300, 300) = 300, so the size is 300x200. With 500x400 the offset is min(200,
			// 200) = 200, giving 300x200.
			float fOffsetSize = Math.Min (m_uiCellRawImage.texture.width - width, m_uiCellRawImage.texture.height - height);
			m_uiCellRawImage.rectTransform.sizeDelta = new Vector2(m_uiCellRawImage.texture.width - fOffsetSize, m_uiCellRawImage.texture.height - fOffsetSize);
			m_uiCellRawImage.gameObject.SetActive (true);
            m_goGreyBg.SetActive(false);
			CleanupGetTextureService();
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		public void Update ()
		{
			if (IsDisposed)
				return;
			
			
			if (m_goLoader.activeSelf) {
				// Spins the loader at 74 degrees per second, clockwise.
				m_goLoader.transform.Rotate(new Vector3(0f, 0f, -74 * UnityEngine.Time.deltaTime));
			}

			if (!m_bIsPointerDown)
				return;

			m_fElapsedTime += Time.deltaTime;
			// LongPress is called on every frame once 1 s has passed while the pointer is held.
			// The state has to tolerate repeated calls.
			if (m_fElapsedTime >= PRESS_TIME) {
				m_currentState.LongPress ();
			}
		}

        /// <summary>
        /// Moves the tile to new position.
        /// </summary>
        /// <param name="newSiblingIndex">New sibling index.</param>
		public void MoveTileToNewPosition(int newSiblingIndex)
		{
			m_currentState.Reposition (newSiblingIndex);
		}

        /// <summary>
        /// Raises the begin drag event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
		public void OnBeginDrag( PointerEventData eventData )
		{
			// A drag counts only when it begins while this tile has the pointer down.
			if (!m_bIsPointerDown)
				return;

			m_currentState.OnBeginDrag (eventData, m_mainScrollRect);
		}

        /// <summary>
        /// Raises the drag event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
		public void OnDrag( PointerEventData eventData )
		{
			// Any drag movement restarts the long-press timer, so a drag never turns into a long
			// press.
			m_fElapsedTime = 0f;
			if (!m_bIsPointerDown)
				return;

			m_currentState.OnDrag (eventData, m_mainScrollRect);
		}

        /// <summary>
        /// Raises the end drag event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
		public void OnEndDrag( PointerEventData eventData )
		{
			m_currentState.OnEndDrag (eventData, m_mainScrollRect);
		}

        /// <summary>
        /// Raises the pointer enter event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
		public void OnPointerEnter( PointerEventData eventData )
		{
			m_currentState.OnPointerEnter (eventData);
		}

        /// <summary>
        /// Raises the pointer exit event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
		public void OnPointerExit( PointerEventData eventData )
		{

		}

        /// <summary>
        /// Raises the pointer down event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
		public void OnPointerDown( PointerEventData eventData )
		{
			m_fElapsedTime = 0f;
			m_bIsPointerDown = true;
			m_currentState.OnPointerDown (eventData);
		}

        /// <summary>
        /// Raises the pointer up event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
		public void OnPointerUp( PointerEventData eventData )
		{
			m_fElapsedTime = 0f;
			// Click is offered before OnPointerUp, and the pointer flag is cleared last, so both
			// calls still see the pointer as down.
			m_currentState.Click (eventData, m_btnClickHandler);
			m_currentState.OnPointerUp (eventData);
			m_bIsPointerDown = false;
		}

        /// <summary>
        /// Raises the pointer click event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
		public void OnPointerClick( PointerEventData eventData )
		{
		}

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <returns>The to.</returns>
        /// <param name="obj">Object.</param>
		public int CompareTo( object obj )
		{
			// A null sorts before every tile.
			if( obj == null )
			{
				return 1;
			}

			CatagoryTileHomeCell otherTile = obj as CatagoryTileHomeCell;
			if( otherTile != null )
			{
				// Orders tiles by their current sibling index, so a sort follows the on-screen
				// order.
				return transform.GetSiblingIndex().CompareTo( otherTile.transform.GetSiblingIndex() );
			}
			else
			{
				throw new ArgumentException("Object is not a CategoryTileHomeCell");
			}
		}
        /// <summary>
        /// Removes the tile.
        /// </summary>
		public void RemoveTile()
		{
			m_currentState.RemoveTile ();

			// Hides the category in the memory cache as well as through the state.
			AppContent.Instance.MemCacheManager.ChangeCategoryVisibility (m_nTileId, false);
		}

        /// <summary>
        /// Removes the get texture service listeners.
        /// </summary>
        private void RemoveGetTextureServiceListeners()
        {
            if (m_getTextureService != null) {
                m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
                m_getTextureService.OnImageProcessedFailed -= HandleGetTextureFromURLOnFailed;
            }
        }

        /// <summary>
        /// Cleanups the get texture service.
        /// </summary>
        private void CleanupGetTextureService()
        {
            if (m_getTextureService != null)
            {
                m_getTextureService.Dispose();
                m_getTextureService = null;
            }
        }

		


        #region Dispose methods
        /// <summary>
        /// Destroies the loaded texture.
        /// </summary>
		private void DestroyLoadedTexture()
		{
			if (m_LoadedTexture != null) {
				UnityEngine.Object.Destroy(m_LoadedTexture);
				m_LoadedTexture = null;
			}
		}

        /// <summary>
        /// Disposes the self.
        /// </summary>       
		protected override void DisposeSelf()
		{
			// The downloaded texture is destroyed here because this cell holds it.
			DestroyLoadedTexture();
			transform.DOKill(false);

            // These tweens only ever exist when AnimateIn ran with a CanvasGroup.
            if(m_bCanvasGroupExists)
            {
                m_uiCanvasGroup.DOKill(false);
                m_CellContent.DOKill(false);
            }

			m_btnClickHandler = null;
			m_btnClose.OnClick -= HandleCloseBtnOnClick;
            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();
			
			base.DisposeSelf();
		}
		#endregion
		#endregion
		#endregion
	}
}
