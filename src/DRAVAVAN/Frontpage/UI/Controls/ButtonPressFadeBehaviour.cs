/*
 * Draws press feedback for a button: a quick circle pop and fade on a tap, and after a hold of 0.5
 * seconds a square fade-in with a growing circle. Owning cells forward their button's down, up and
 * tap events to OnDown, OnUp and OnTap. Update times the hold, and OnUp fades both shapes out. All
 * motion runs as DOTween tweens, which are killed on dispose.
 */
using UnityEngine;
using Altetia.Core;
using DG.Tweening;
using UnityEngine.UI;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI.Controls
{
	public class ButtonPressFadeBehaviour : KMonoBehaviour
	{
		/// <summary>
		/// Set by OnDown and cleared by OnUp. Update only counts hold time while this is true.
		/// </summary>
		private bool isPressingDown = false;
		/// <summary>
		/// Marks that the hold animation already ran, so the tap that ends the press skips its own
		/// pop and only clears the flag.
		/// </summary>
		private bool longPressAnimActive = false;
		private float longPressElapsedTime = 0;

		[SerializeField]
		private Transform circleTransform;
		[SerializeField]
		private Image circleImg;
		[SerializeField]
		private Image squareImg;

		[SerializeField]
		private Color circleColor;
		[SerializeField]
		private Color squareColor;

		[SerializeField]
		private bool spawnCircleAtMouse = false;

		[SerializeField]
		private float animDuration = 0.5f;

		// Use this for initialization
		public override void Awake()
		{
			base.Awake();

			isPressingDown = false;
			// Both shapes start invisible: the circle at zero scale and both images with their
			// serialized colour at alpha 0, so fading to circleColor.a or squareColor.a brings
			// back the tint.
			circleTransform.localScale = Vector2.zero;
			Color color = circleColor;
			color.a = 0.0f;
			circleImg.color = color;
			color = squareColor;
			color.a = 0.0f;
			squareImg.color = color;

		}

		// Update is called once per frame
		void Update()
		{
			if (!isPressingDown)
				return;

			longPressElapsedTime += Time.deltaTime;

			// The flag makes the hold animation start once per press, at the first frame after 0.5
			// s have passed.
			if (!longPressAnimActive && longPressElapsedTime >= 0.5f)
			{
				longPressAnimActive = true;
				LongPressAnimation();
			}
		}

		public void OnTap()
		{
			if (longPressAnimActive)
			{
				longPressAnimActive = false;
			}
			else
			{
				ScaleUpCircle(animDuration);
				FadeImage(circleImg, circleColor.a, animDuration);
				// The fade-out starts halfway through the fade-in. With the default 0.5 s, the
				// circle fades in from 0 s and begins fading out at 0.25 s, so it flashes rather
				// than staying visible.
				FadeImage(circleImg, 0.0f, animDuration, animDuration * 0.5f);
			}
		}

		public void OnDown()
		{
			// Resetting the timer and flag starts each press from zero, so an earlier hold does
			// not carry over.
			longPressElapsedTime = 0.0f;
			isPressingDown = true;
			longPressAnimActive = false;
		}

		public void OnUp()
		{
			longPressElapsedTime = 0.0f;
			isPressingDown = false;

			// Killing the pending fades first keeps a delayed fade-in from the hold or tap
			// animation from bringing a shape back after this fade-out.
			squareImg.DOKill();
			circleImg.DOKill();

			FadeImage(squareImg, 0.0f, animDuration);
			FadeImage(circleImg, 0.0f, animDuration);
		}

		private void LongPressAnimation()
		{
			// If the press was released before this runs, nothing is animated.
			if (!isPressingDown)
				return;

			FadeImage(squareImg, squareColor.a, animDuration);
			// With the default 0.5 s: the square fades in over 0.5 s, the circle starts fading in
			// at 0.25 s, and it starts growing at 0.325 s.
			ScaleUpCircle(animDuration, animDuration * 0.65f);
			FadeImage(circleImg, circleColor.a, animDuration, animDuration * 0.5f);
		}

		private void ScaleUpCircle(float duration, float delay = 0)
		{
			if (IsDisposed)
				return;
			MoveCircleToMousePosition();

			// Any running scale tween is killed and the scale reset to zero, so each pop grows
			// from nothing.
			circleTransform.DOKill();
			circleTransform.localScale = Vector2.zero;
			// The tween grows the circle to full scale with OutExpo after the given delay.
			circleTransform.DOScale(Vector3.one, animDuration).SetDelay(delay).SetEase(Ease.OutExpo);
		}



		private void MoveCircleToMousePosition()
		{
			if (!spawnCircleAtMouse)
				return;

			// The pointer's screen position is converted through the UI camera, and z is flattened
			// to 0 so the circle stays on the canvas plane.
			Vector3 mouseWorldPosition = AppContent.Instance.Camera2DUI.ScreenToWorldPoint(Input.mousePosition);
			mouseWorldPosition.z = 0;
			circleTransform.position = mouseWorldPosition;
		}

		private void FadeImage(Image img, float alpha, float duration, float delay = 0, TweenCallback onComplete = null)
		{
			if (IsDisposed)
				return;
			// Fades only the image's alpha, with OutExpo. onComplete may be null when no follow-up
			// is needed.
			img.DOFade(alpha, duration).SetEase(Ease.OutExpo).SetDelay(delay).OnComplete(onComplete);
		}

		protected override void DisposeSelf()
		{
			// All three targets are killed so no tween touches the shapes after the object is
			// disposed.
			circleTransform.DOKill();
			circleImg.DOKill();
			squareImg.DOKill();

			base.DisposeSelf();
		}
	}
}
