/*
 * Draws a loader of two radial fill images on a transform that turns once per second, with the
 * fills growing and shrinking on every turn. ChildActualShow fades in the background and then the
 * fills, starts the self-repeating RotateSpinner, and signals shown when the bottom fill's fade
 * ends. ChildHide fades everything out and signals hidden. With CanShrink set, the spinner
 * periodically scales to zero and back while its fills fade out and in. DOFill tweens fillAmount
 * through a local copy, tagged with an id from the image so a new fill replaces the old one.
 */
using UnityEngine;
using DG.Tweening;
using Altetia.Util;
using UnityEngine.UI;
using DRAVAVAN.Frontpage;
using DRAVAVAN.Frontpage.UI;

namespace DRAVAVAN.Frontpage.UI
{
	public class LoaderDualArc : LoaderGeneric
	{
		[Header("RectTransforms:")]
		[SerializeField]
		public RectTransform SpinnerTransform;

		[SerializeField]
		public RectTransform SpinnerFrontCap;

		[SerializeField]
		public RectTransform SpinnerEndCap;

		[SerializeField]
		[Header("Images:")]
		public Image BackgroundImg;

		[SerializeField]
		public Image SpinnerFillBottomImg;

		[SerializeField]
		public Image SpinnerFillTopImg;
			
		[SerializeField]
		[Header("Color")]
		public Color SpinnerColor;

		[SerializeField]
		[Header("Options:")]
		public bool CanShrink = false;


		/// <summary>
		/// Turns since the last shrink; reaching m_MaxSpinCount triggers a shrink and resets it.
		/// </summary>
		private int m_SpinCount = 0;
		private readonly int m_MaxSpinCount = 3;


		public override void InitData (object _data)
		{
			base.InitData(_data);

			// Fills take the SpinnerColor tint but start transparent.
			Color c = new Color(SpinnerColor.r, SpinnerColor.g, SpinnerColor.b, 0f);
			SpinnerFillTopImg.color = c;
			SpinnerFillBottomImg.color = c;
		}


		protected override void ChildShow ()
		{
			// Runs on every Show, nested ones included, so it stops running fades and snaps the
			// background and fills to opaque.
			BackgroundImg.DOKill();
			SpinnerFillTopImg.DOKill();
			SpinnerFillBottomImg.DOKill();

			BackgroundImg.color = new Color(BackgroundImg.color.r, BackgroundImg.color.g, BackgroundImg.color.b, 1f);
			Color c = new Color(SpinnerColor.r, SpinnerColor.g, SpinnerColor.b, 1f);
			SpinnerFillTopImg.color = c;
			SpinnerFillBottomImg.color = c;
		}


		protected override void ChildActualShow ()
		{
			BackgroundImg.color = new Color(BackgroundImg.color.r, BackgroundImg.color.g, BackgroundImg.color.b, 0f);
			Color c = new Color(SpinnerColor.r, SpinnerColor.g, SpinnerColor.b, 0f);
			SpinnerFillTopImg.color = c;
			SpinnerFillBottomImg.color = c;

			BackgroundImg.DOFade(1f, 0.25f).SetEase(Ease.InQuad);
			SpinnerFillTopImg.DOFade(1f, 0.25f).SetEase(Ease.InQuad).SetDelay(0.25f);
			SpinnerFillBottomImg.DOFade(1f, 0.25f).SetEase(Ease.InQuad).SetDelay(0.25f).OnComplete(DispatchLoaderShown);

			RotateSpinner();

			// Discards the increment from the call just made, so with CanShrink the repeats at 1
			// s, 2 s and 3 s count 1, 2, 3 and the first shrink starts 3 s after showing.
			m_SpinCount = 0;
		}


		private void RotateSpinner()
		{
			// Each fill waits 0.25 s, grows to 0.4 in 0.25 s, then after another 0.25 s delay
			// shrinks to 0.05 in 0.25 s: 1 s in total, matching one turn.
			DOFill(SpinnerFillBottomImg, 0.4f, 0.25f, 0.25f, Ease.InSine, true);
			DOFill(SpinnerFillTopImg, 0.4f, 0.25f, 0.25f, Ease.InSine, true);

			SpinnerTransform.DOKill();
			// LocalAxisAdd turns a further -360 degrees from the current angle; the completion
			// callback calls RotateSpinner again for an endless spin.
			SpinnerTransform.DOLocalRotate(new Vector3(0, 0, -360), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(RotateSpinner);

			if (CanShrink == true)
			{
				m_SpinCount += 1;
				if (m_SpinCount >= m_MaxSpinCount)
				{
					m_SpinCount = 0;
					SpinnerFillTopImg.DOKill();
					SpinnerFillTopImg.DOFade(0, 0.3f).SetDelay(0.2f);
					SpinnerFillBottomImg.DOKill();
					SpinnerFillBottomImg.DOFade(0, 0.3f).SetDelay(0.2f);
					SpinnerTransform.DOScale(0, 0.4f).SetDelay(0.2f).SetEase(Ease.OutQuad).OnComplete(() => {
						SpinnerTransform.DOScale(1f, 0.4f).SetEase(Ease.OutQuad);
						SpinnerFillTopImg.DOFade(1, 0.3f).SetDelay(0.1f);
						SpinnerFillBottomImg.DOFade(1, 0.3f).SetDelay(0.1f);
					});
				}
			}
		}


		private void DOFill(Image img, float endValue, float duration, float delay, Ease ease, bool onComplete = false)
		{
			float fillAmount = img.fillAmount;
			// Passing false to Kill skips the old tween's completion, so its shrink-back never
			// chains.
			uint targetId = (uint)img.GetHashCode();

			DOTween.Kill(targetId, false);

			DOTween.To(()=>fillAmount, (float value) => {
				fillAmount = value;
			}, endValue, duration).SetId(targetId).SetDelay(delay).SetEase(ease).OnUpdate(()=>{
				// Unity's overloaded null check skips writing to an image destroyed mid-tween.
				if (img != null) img.fillAmount = fillAmount;
			}).OnComplete(()=>{

				if (onComplete == true)
				{
					// The shrink passes onComplete false so the chain stops there; the next turn's
					// RotateSpinner starts a new grow.
					DOFill(img, 0.05f, 0.25f, 0.25f, Ease.OutSine);
				}
			});
		}


		protected override void ChildUpdate ()
		{
		}



		protected override void ChildHide ()
		{
			BackgroundImg.color = new Color(BackgroundImg.color.r, BackgroundImg.color.g, BackgroundImg.color.b, 1f);

			SpinnerFillTopImg.color = SpinnerColor;
			// Restores the full SpinnerColor, including its own alpha, as the starting point of
			// the fade.
			SpinnerFillBottomImg.color = SpinnerColor;

			// The fills fade at once and hidden is signalled when the bottom fill finishes at 0.25
			// s, while the background's fade starts only then.
			BackgroundImg.DOFade(0f, 0.25f).SetEase(Ease.OutQuad).SetDelay(0.25f);
			SpinnerFillTopImg.DOFade(0f, 0.25f).SetEase(Ease.OutQuad);
			SpinnerFillBottomImg.DOFade(0f, 0.25f).SetEase(Ease.OutQuad).OnComplete(DispatchLoaderHidden);
		}


		protected override void DisposeSelf ()
		{
			BackgroundImg.DOKill();
			SpinnerFillTopImg.DOKill();
			SpinnerFillBottomImg.DOKill();
			SpinnerTransform.DOKill();

			base.DisposeSelf();
		}
	}
}
