/*
 * Draws a loader whose spinner image rotates every frame and cycles through spinnerColors on a
 * timer, over a background that fades with it. InitData records the images' designed colors and
 * makes them transparent, and SetImageAlphas reapplies those colors with a chosen alpha.
 * ChildActualShow fades in the background and then the spinner and signals shown. ChildHide fades
 * both out and signals hidden. Rotation and color changes run in ChildUpdate, which the base calls
 * each frame while Holder is active.
 */
using UnityEngine;
using DG.Tweening;
using Altetia.Util;
using UnityEngine.UI;
using DRAVAVAN.Frontpage;
using DRAVAVAN.Frontpage.UI;

namespace DRAVAVAN.Frontpage.UI
{
	public class LoaderSpinner : LoaderGeneric
	{	
		[SerializeField]
		public RectTransform SpinnerTransform;

		[SerializeField]
		public Image BackgroundImg;

		[SerializeField]
		public Image SpinnerImg;

		[SerializeField]
		public Color[] spinnerColors;

		[SerializeField]
		public float colorChangeTime;
			
		private Color BGColor;
		private Color SpinnerColor;
		private float elapsedTime = 0f;
		private int spinnerColorIndex = 0;
		/// <summary>
		/// True from InitData until the first actual show, and again from ChildHide.
		/// </summary>
		private bool isHiden = false;


		public override void InitData (object _data)
		{
			base.InitData(_data);

			isHiden = true;

			BGColor = BackgroundImg.color;
			SpinnerColor = SpinnerImg.color;
			SetImageAlphas(0f);
		}


		protected override void ChildShow ()
		{
			// A repeated Show during display keeps the current alphas.
			if (isHiden == false)
				return;

			BackgroundImg.DOKill();
			SpinnerImg.DOKill();
			
			SetImageAlphas(0f);
		}


		protected override void ChildActualShow ()
		{
			SetImageAlphas(0f);

			isHiden = false;
			
			BackgroundImg.DOFade(1f, 0.25f).SetEase(Ease.InQuad);
			SpinnerImg.DOFade(1f, 0.25f).SetEase(Ease.InQuad).SetDelay(0.25f).OnComplete(DispatchLoaderShown);
		}


		protected override void ChildUpdate ()
		{
			// Turns 74 degrees per second clockwise, independent of frame rate.
			SpinnerTransform.Rotate(new Vector3(0f, 0f, -74f*Time.deltaTime));

			elapsedTime += Time.deltaTime;
			if (isHiden == false && elapsedTime > colorChangeTime)
			{
				// Pre-increment then modulo: with three colors the index runs 1, 2, 0, 1, so the
				// first change skips index 0; spinnerColors must not be empty.
				SpinnerImg.DOColor(spinnerColors[(++spinnerColorIndex) % spinnerColors.Length], 0.5f).SetEase(Ease.InBack);
				elapsedTime = 0f;
			}
		}



		protected override void ChildHide ()
		{
			isHiden = true;

			SetImageAlphas(1f);

			BackgroundImg.DOKill();
			// The spinner fades at once and the background after 0.25 s, so hidden is signalled at
			// 0.5 s.
			BackgroundImg.DOFade(0f, 0.25f).SetEase(Ease.OutQuad).SetDelay(0.25f).OnComplete(DispatchLoaderHidden);
			SpinnerImg.DOFade(0f, 0.25f).SetEase(Ease.OutQuad);
		}


		private void SetImageAlphas(float alpha)
		{
			BGColor.a = alpha;
			BackgroundImg.color = BGColor;

			SpinnerColor.a = alpha;
			SpinnerImg.color = SpinnerColor;
		}


		protected override void DisposeSelf ()
		{
			BackgroundImg.DOKill();
			SpinnerImg.DOKill();

			base.DisposeSelf();
		}
	}
}
