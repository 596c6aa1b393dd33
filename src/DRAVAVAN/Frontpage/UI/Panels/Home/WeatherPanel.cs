/*
 * Hosts one weather cell inside the panel and passes forecast data through to it. Init creates the
 * cell and has to run before RefreshWeather, which forwards to that cell. AnimateIn shows the
 * panel either with a fade or at once, depending on whether the lobby has been seen.
 */
using System;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using DRAVAVAN.Frontpage.UI.Controls;

namespace DRAVAVAN.Frontpage.UI.Panels.Home
{
	public class WeatherPanel : Panel
	{
		[SerializeField] private Transform m_contentPanel;
		private WeatherCell m_weatherCell;
		
		#region Constructors

		public override void Awake()
		{
			base.Awake();

			m_uiCanvasGroup.alpha = 0.0f;
		}

		#endregion

		public void Init(Action handleWeatherCellBtnOnClick, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
		{
			m_weatherCell = Cell.Create("HomeCellWeather.prefab") as WeatherCell;
			m_weatherCell.Init(handleWeatherCellBtnOnClick, sr, refreshBehaviour);
			m_weatherCell.SetContentPanel(m_contentPanel);
		}

		public void AnimateIn(float delay)
		{
			if (m_bCanvasGroupExists)
			{
				if(!AppContent.Instance.HasSeenLobby)
				{
					// Kills any fade still running, so a repeated call restarts the fade instead
					// of stacking a second one.
					m_uiCanvasGroup.DOKill();
					m_uiCanvasGroup.DOFade(1.0f, 1.0f).SetEase(Ease.OutQuad).SetDelay(delay);
				}
				else
				{
					m_uiCanvasGroup.alpha = 1.0f;
				}
			}
		}

		public void RefreshWeather(CurrentConditionsDataVO currentConditionsDataVO, List<DailyForecastDataVO> dailyForecastDataVO)
		{
			// Needs Init to have run first, because m_weatherCell is null until then.
			m_weatherCell.RefreshWeather(currentConditionsDataVO, dailyForecastDataVO);
		}
	}
}
