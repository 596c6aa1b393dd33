/*
 * Drives a loader whose balls bounce up and down in a staggered wave over a fading background,
 * built on the show and hide callbacks of LoaderGeneric. InitData leaves the background and balls
 * transparent. ChildShow restarts the bounce, and ChildActualShow fades everything in and signals
 * shown once the background fade ends. ChildHide fades out, stops the bounce and signals hidden.
 * Each ball bounces through an endless MoveUp/MoveDown tween chain that ends only when killed or
 * once the loader is disposed.
 */
using UnityEngine;
using DG.Tweening;
using Altetia.Util;
using UnityEngine.UI;
using DRAVAVAN.Frontpage;
using DRAVAVAN.Frontpage.UI;

namespace DRAVAVAN.Frontpage.UI
{
	public class LoaderBallPulseSync : LoaderGeneric
	{
		[SerializeField]
		public Image BackgroundImg;

		[SerializeField]
		public Image[] ballImg;

		[SerializeField]
		public RectTransform[] ballTransform;
			
		private float elapsedTime = 0f;

		private bool m_Visible = false;


		public override void InitData (object _data)
		{
			base.InitData(_data);

			// Overrides the base's opaque white so the background peaks at 0.75 alpha.
			m_FullAlphaColor = new Color(1f, 1f, 1f, 0.75f);
			BackgroundImg.color = m_NoAlphaColor;

			SetBallAlpha(0f);
		}


		protected override void ChildShow ()
		{
			// Only snaps to transparent when not already on screen, so a repeated Show during
			// display leaves the current look alone.
			if (!m_Visible)
			{
				BackgroundImg.DOKill();
				BackgroundImg.color = m_NoAlphaColor;

				SetBallAlpha(0f);
			}

			for (int i = 0; i < ballTransform.Length; ++i)
			{
				ballTransform[i].DOKill();
				// Killing first stops chains from stacking; delays of 0, 0.2 and 0.4 s for balls
				// 0, 1 and 2 stagger the wave.
				MoveUp(i, i * 0.2f);
			}
		}


		private void SetBallAlpha(float alphaTarget)
		{
			Color c = Color.white;
			for (int i = 0; i < ballImg.Length; ++i)
			{
				c = ballImg[i].color;
				c.a = 0f;
				ballImg[i].color = c;
			}
		}


		private void FadeBallAlpha(float alphaTarget)
		{
			Color c = Color.white;
			for (int i = 0; i < ballImg.Length; ++i)
			{
				c = ballImg[i].color;
				c.a = alphaTarget;
				// The 0.25 s delay lets the background's 0.25 s fade run before the balls change.
				ballImg[i].DOColor(c, 0.25f).SetEase(Ease.InQuad).SetDelay(0.25f);
			}
		}


		private void MoveUp(int index, float delay = 0f)
		{
			if (IsDisposed) return;

			// The ball rises to local y 50 in 0.5 s and MoveDown brings it back in 0.5 s, so one
			// bounce lasts 1 s.
			ballTransform[index].DOLocalMoveY(50f, 0.5f).SetEase(Ease.InQuad).SetDelay(delay).OnComplete(()=>{
				MoveDown(index);
			});
		}


		private void MoveDown(int index)
		{
			if (IsDisposed) return;
			
			ballTransform[index].DOLocalMoveY(0f, 0.5f).SetEase(Ease.OutQuad).OnComplete(()=>{
				MoveUp(index);
			});
		}


		protected override void ChildActualShow ()
		{
			m_Visible = true;
			BackgroundImg.color = m_NoAlphaColor;

			BackgroundImg.DOColor(m_FullAlphaColor, 0.25f).SetEase(Ease.InQuad).OnComplete(DispatchLoaderShown);
			FadeBallAlpha(1f);
		}


		protected override void ChildUpdate ()
		{
		}



		protected override void ChildHide ()
		{
			m_Visible = false;
			BackgroundImg.color = m_FullAlphaColor;

			// The background waits 0.25 s for the balls to fade, and hidden is signalled only when
			// it finishes.
			BackgroundImg.DOColor(m_NoAlphaColor, 0.25f).SetEase(Ease.OutQuad).SetDelay(0.25f).OnComplete(DispatchLoaderHidden);
			FadeBallAlpha(0f);

			for (int i = 0; i < ballTransform.Length; ++i)
			{
				ballTransform[i].DOKill();
				// Snaps each ball back to rest height 0 after its movement tween is killed.
				ballTransform[i].anchoredPosition = new Vector2(ballTransform[i].anchoredPosition.x, 0f);
			}
		}


		protected override void DisposeSelf ()
		{
			base.DisposeSelf();
		}
	}
}
