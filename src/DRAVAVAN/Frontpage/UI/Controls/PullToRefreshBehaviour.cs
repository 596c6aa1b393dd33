using DG.Tweening;
using Altetia.Core;
using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data.Content;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Controls
{
	/// <summary>
	/// Pull-to-refresh driven by drags at the very top of the scroll rect, with a growing, rotating
	/// spinner.
	/// </summary>
	public class PullToRefreshBehaviour : KMonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		#region EVENTS
		public event EventHandler HandlePullToRefresh;
		public event EventHandler HandleRefreshComplete;
		#endregion EVENTS

		[SerializeField]
		private ScrollRect scrollRect;								// scrollBounds.
		[SerializeField]
		private RectTransform loaderRT;								// loader rect transform
		[SerializeField]
		private RectTransform loaderMaxPositionRT;					// The position where the PTR should stop at since the spinner is set to right above the scrollrect.
		[SerializeField]
		private RectTransform spinnerTransform;                  	// The spinner that we need to rotate.
		[SerializeField]
		private CanvasGroup loaderCG;								// loader CG.
		[SerializeField]
		private GameObject loaderGO;								// loader GO.
		[SerializeField]
		private GameObject blocker;									// blocker.
		[SerializeField]
		public Color spinnerColor;									// The spinner color.
		[SerializeField]
		public Image spinnerImg;									// The spinner Image.
		[SerializeField]
		public Image spinnerEndCapImg;								// The End cap of the spinner
		[SerializeField]
		public Image spinnerFrontCapImg;							// The Front cap of the spinner
		[SerializeField]
		public CanvasGroup backgroundBg;							// The background for the PTR loader.
		[SerializeField]
		private RectTransform arcFrontCap;							// The cap that makes it look like a continuous cap to the spinner. Bug fix.

		private Vector2 startPos;									// starting position.
		private bool isTop;											// check if the scroll rect is at the top.
		private Vector2 scrollValue;								// Scroll rect's snap value. 1 is top. 0 is the bottom.
		private Vector2 initialAnchorePos;							// Initial anchore pos. Used for when Return is called and the loader moved.
		private bool isEnabled;										// Bool to check if PTR should be enabled.
		private float scalar;										// Used to control how fast, or slow the pull to refresh loader moves.
		private float initialArcFillAmount;							// Used for returning the loader to the original arc fill count.
		private bool pullToRefreshNotified;							// Used for checking if user did a full pull to refresh so it doesn't spam.

		/// <summary>
		/// Dispatchs the refresh complete. Trigger call when you are done with the async call. (ie downloading index json). 
		/// </summary>
		public void DispatchRefreshComplete() {
			// Raising HandleRefreshComplete runs the hide handler subscribed in Awake.
			EventUtil.NotifyEvent (HandleRefreshComplete, null);
		}

		/// <summary>
		/// When user begins dragging.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnBeginDrag(PointerEventData eventData)
		{
			// Stays inert until EnablePullToRefresh is called, since Awake sets isEnabled to
			// false.
			if(!isEnabled) return;
			startPos = eventData.position;
			loaderCG.alpha = 0;
			SetArcFill(0.3f);
			scalar = 0.025f;
			pullToRefreshNotified = false;
			// Only a drag that starts at the top (normalized y exactly 1) can show the loader.
			isTop = scrollValue.y == 1;
		}

		/// <summary>
		/// When user is dragging.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnDrag(PointerEventData eventData)
		{
			if(!isEnabled || !isTop) return;
			if (scrollValue.y == 1) {
				if (eventData.delta.y < 0) {
					if (Math.Abs(eventData.delta.x) < 10.0f) {
						// Compares the drag's start against the current pointer position.
						if (Math.Abs((startPos - eventData.position).y) > 10.0f && !loaderGO.activeSelf) {
							loaderGO.SetActive (true);
						}
					}
				}
			}

			if(scrollValue.y == 1 && loaderGO.activeSelf)
			{
				loaderCG.DOKill ();
				// Alpha and fill are both derived from how close the loader is to the max
				// position.
				loaderCG.alpha = (loaderMaxPositionRT.position.y - 1) / loaderRT.transform.position.y;
				SetArcFill ((loaderMaxPositionRT.position.y - 1) / loaderRT.transform.position.y * 1.85f - 0.75f);
				float value = eventData.delta.y * 0.055f;
				if (loaderRT.transform.position.y > loaderMaxPositionRT.position.y - 0.9f) {
					spinnerTransform.Rotate (new Vector3 (0, 0, value * scalar * 200.027f));
				}
				// The loader is clamped so it never goes below the max position minus 0.9.
				loaderRT.transform.position = new Vector3(0, Math.Max(loaderRT.transform.position.y + value * scalar, loaderMaxPositionRT.position.y - 0.9f), 0);
				// The next step size shrinks as the loader nears the max position, which gives the
				// pull its resistance.
				scalar = (loaderRT.transform.position.y - loaderMaxPositionRT.transform.position.y + 0.5f) * 0.075f;
			}
		}
			
		/// <summary>
		/// When user ends drag or is dragging and let's go.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnEndDrag(PointerEventData eventData)
		{
			if(!isEnabled) return;
			if(scrollValue.y == 1)
			{
				// A release past this point counts as a full pull; otherwise the loader is hidden.
				if(loaderRT.transform.position.y <= loaderMaxPositionRT.position.y + 0.6f)
				{
					loaderRT.DOKill ();
					// The loader settles just past the max position while the fill tweens from 0.8
					// back to the fill captured in Awake.
					loaderRT.DOMoveY (loaderMaxPositionRT.position.y + 0.9f, 0.5f).SetEase (Ease.OutBack);
					float fill = 0.8f;
					DOTween.To (() => fill, (float value) => { fill = value;}, initialArcFillAmount, 1).SetEase(Ease.Linear).OnUpdate(() =>
						{
							spinnerImg.fillAmount = fill;
						});
					AppContent.Instance.AudioManager.Play("pullToRefresh.wav");
					// The flag is reset only in OnBeginDrag, so one drag triggers at most one
					// refresh notification.
					if (!pullToRefreshNotified) {
						pullToRefreshNotified = true;
						EventUtil.NotifyEvent (HandlePullToRefresh, null);
					}
					RotateSpinner ();
					// Input stays blocked until DispatchRefreshComplete leads to HideLoader.
					EnableBlocker ();
					isTop = false;
					return;
				}
			}
			HideLoader();
			isTop = false;
		}

		/// <summary>
		/// Keeps rotating the spinner by 360 degrees.
		/// </summary>
		private void RotateSpinner() {
			if (IsDisposed) {
				return;
			}
			spinnerTransform.DOKill ();
			// Each 360-degree turn restarts itself on completion, so the spin runs until killed or
			// disposed.
			spinnerTransform.DOLocalRotate (new Vector3 (0f, 0f, -360f), 2f, RotateMode.LocalAxisAdd).SetEase (Ease.Linear).OnComplete (RotateSpinner);
		}

		public override void Awake(){
			base.Awake ();
			isEnabled = false;
			DisableBlocker ();
			scrollValue = new Vector2 (0, 1);
			loaderCG.alpha = 0;
			loaderRT.transform.position = Vector3.zero;
			loaderGO.SetActive (false);
			// scrollValue tracks the scroll rect's normalized position and starts at the top (y =
			// 1) before any scroll.
			scrollRect.onValueChanged.AddListener (HandleSliderValueChanged);
			initialAnchorePos = loaderRT.anchoredPosition;
			HandleRefreshComplete += PullToRefreshBehaviour_HandleRefreshComplete;
			spinnerImg.color = spinnerColor;
			spinnerEndCapImg.color = spinnerColor;
			spinnerFrontCapImg.color = spinnerColor;
			// Captured before SetArcFill changes it, so the refresh animation can return to the
			// designed fill.
			initialArcFillAmount = spinnerImg.fillAmount;
			SetArcFill (0.1f);
		}


		/// <summary>
		/// Change the spinner's Fill so it looks like the spinner is growing.
		/// </summary>
		/// <param name="fill">Fill.</param>
		private void SetArcFill(float fill) {
			if (IsDisposed) {
				return;
			}
			spinnerImg.fillAmount = fill;
			float rotationAmount = 360 * fill;
			// The front cap is turned the opposite way by the fill angle so it sits at the arc's
			// end; a fill of 0.25 gives -90 degrees.
			rotationAmount = rotationAmount * -1;
			arcFrontCap.localRotation = Quaternion.AngleAxis (rotationAmount, Vector3.forward);
		}
			
		/// <summary>
		/// When the refresh is complete
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event Arguments</param>
		private void PullToRefreshBehaviour_HandleRefreshComplete (object sender, EventArgs e)
		{
			if (IsDisposed) {
				return;
			}
			HideLoader();
		}

		/// <summary>
		/// Hides the loader and returns everything to default position and state.
		/// </summary>
		private void HideLoader() {
			backgroundBg.DOKill ();
			backgroundBg.DOFade (0f, 0.5f).SetEase(Ease.OutBack).OnComplete (() => {
				if (IsDisposed) {
					return;
				}
				loaderRT.anchoredPosition = initialAnchorePos;
				loaderGO.SetActive (false);
				// The background alpha is reset only after the fade completes, ready for the next
				// pull.
				backgroundBg.alpha = 1;
				spinnerTransform.DOKill();
				Quaternion rotation = spinnerTransform.localRotation;
				// Only the z component of the quaternion is zeroed, not the angle itself.
				rotation.z = 0;
				spinnerTransform.localRotation = rotation;
				DisableBlocker ();
			});
		}

		/// <summary>
		/// Enables the global blocker.
		/// </summary>
		private void EnableBlocker(){
			AppContent.Instance.GlobalBlocker.Show ();
			blocker.SetActive (true);
		}

		/// <summary>
		/// Disables the global blocker.
		/// </summary>
		private void DisableBlocker(){
			AppContent.Instance.GlobalBlocker.Hide ();
			blocker.SetActive (false);
		}

		/// <summary>
		/// Enables pull to refresh.
		/// </summary>
		public void EnablePullToRefresh() {
			isEnabled = true;
		}
			
		/// <summary>
		/// When snap value changes.
		/// </summary>
		/// <param name="newValue">New value.</param>
		void HandleSliderValueChanged (Vector2 newValue)
		{
			scrollValue = newValue;
		}

		public bool IsActive() {
			return loaderGO.activeSelf;
		}

		protected override void DisposeSelf() {
			DOTween.Kill (backgroundBg);
			DOTween.Kill (loaderCG, false);
			DOTween.Kill (loaderRT, false);
			HandleRefreshComplete -= PullToRefreshBehaviour_HandleRefreshComplete;
			DOTween.Kill (spinnerTransform, false);
			base.DisposeSelf();
		}

	}
}
