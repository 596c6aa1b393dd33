using UnityEngine;
using DG.Tweening;

using Altetia.Core;
using Altetia.Util;

namespace Altetia.Audio
{
	/// <summary>
	/// Just music player.
	/// </summary>
	public class MusicPlayer : KAbstractDisposable
	{
		#region Class Members
		private AudioElement m_ActiveTrack;
		#endregion

		#region Object References
		private AudioManager 				m_AudioManager;
		#endregion

		#region Data
		private int m_AudioGroup;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="Altetia.Audio.MusicPlayer"/> class.
		/// </summary>
		/// <param name="_audioManager">Audio manager.</param>
		/// <param name="_group">Group.</param>
		public MusicPlayer(AudioManager _audioManager, int _group)
		{
			m_AudioManager = _audioManager;
			m_AudioGroup = _group;
		}
		#endregion

		#region Events
		public event System.EventHandler OnActiveMusicFadeInComplete;


		#endregion

		/// <summary>
		/// Stops any current track first, so at most one plays. With no fade time the completion
		/// event fires before this returns; with a positive time the track starts silent, rises to
		/// full volume over that time, and the event fires then.
		/// </summary>
		public AudioElement PlayTrack(string _key, float _fadeInTime = 0.0f)
		{
			if(m_ActiveTrack != null)
			{
				m_ActiveTrack.Stop();
			}

			m_ActiveTrack = m_AudioManager.Play(_key, m_AudioGroup);

			if(_fadeInTime > 0.0f)
			{
				AudioElement track = m_ActiveTrack;
				track.Volume = 0.0f;
				DOTween.To(() => track.Volume, value => track.Volume = value, 1.0f, _fadeInTime).OnComplete(OnActiveMusicFadeIn);
			}
			else
			{
				OnActiveMusicFadeIn();
			}

			return m_ActiveTrack;
		}

		public void StopActiveTrack()
		{
			if(m_ActiveTrack != null)
			{
				// Clearing the reference makes repeated stops no-ops.
				m_ActiveTrack.Stop();
				m_ActiveTrack = null;
			}
		}

		private void OnActiveMusicFadeIn()
		{
			EventUtil.NotifyEvent(OnActiveMusicFadeInComplete, this);
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}

}
