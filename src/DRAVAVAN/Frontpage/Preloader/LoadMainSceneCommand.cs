/*
 * Loads SceneMain asynchronously and polls the load on every UpdateUtil tick. While loading, it
 * reports the operation's progress through OnProgress. Once the load is done, it unhooks the poll,
 * tracks a debug event and completes.
 */
using System;
using Altetia.Command;
using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class LoadMainSceneCommand : BaseCommand
	{
		private AsyncOperation m_MainSceneLoader;
		public event EventHandler<GenericProgressEventArgs> OnProgress;

		public LoadMainSceneCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			m_MainSceneLoader = Application.LoadLevelAsync("SceneMain");
			UpdateUtil.OnUpdate += OnCheckLoadMainSceneProgress;
		}

		private void OnCheckLoadMainSceneProgress(object _sender, UpdateEventArgs _e)
		{
			if (m_MainSceneLoader.isDone)
			{
				UpdateUtil.OnUpdate -= OnCheckLoadMainSceneProgress;
				m_MainSceneLoader = null;
				AppContent.Instance.TrackingManager.TrackEvent("DEBUG_MAIN_SCENE_LOAD_COMPLETE");
				DispatchComplete();
			} else
			{
				EventUtil.NotifyEvent<GenericProgressEventArgs>(OnProgress, this, new GenericProgressEventArgs(m_MainSceneLoader.progress));
			}
		}

		protected override void DisposeSelf()
		{
			OnProgress = null;
			// Unhooking here stops polling if the command is disposed mid-load; otherwise the tick
			// handler would keep reading a loader that has been set to null.
			UpdateUtil.OnUpdate -= OnCheckLoadMainSceneProgress;
			m_MainSceneLoader = null;
		}
	}
}
