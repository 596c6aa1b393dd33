using System;
using Altetia.Core;
using Altetia.Events;
using UnityEngine;

namespace Altetia.Audio
{
	/// <summary>
	/// One sound started by AudioManager.Play, on its own AudioSource. It waits out its delay,
	/// plays, repeats for its extra loops (forever for -1), then raises its completion callback
	/// and releases the source. Stop ends it early without the callback; Stop on a finished
	/// element does nothing.
	/// </summary>
	public class AudioElement : KAbstractDisposable
	{
		#region Variables
		private AudioSource m_Source;
		private EventHandler<AudioElementEventArgs> m_OnComplete;
		private int m_LoopsLeft;
		private float m_StartTime;
		private bool m_HasStarted;
		private float m_Volume = 1f;
		#endregion

		#region Constructor
		internal AudioElement(AudioSource _source, AudioClip _clip, int _loops, float _delay, EventHandler<AudioElementEventArgs> _onComplete, bool _isMuted)
		{
			m_Source = _source;
			m_LoopsLeft = _loops;
			m_OnComplete = _onComplete;
			m_StartTime = Time.time + _delay;

			m_Source.clip = _clip;
			m_Source.loop = _loops < 0;
			m_Source.mute = _isMuted;
			m_Source.volume = m_Volume;
		}
		#endregion

		#region Properties
		public float Volume
		{
			get { return m_Volume; }
			set
			{
				m_Volume = value;
				if (m_Source != null)
				{
					m_Source.volume = value;
				}
			}
		}

		internal bool IsMuted
		{
			set
			{
				if (m_Source != null)
				{
					m_Source.mute = value;
				}
			}
		}
		#endregion

		#region Public Methods
		public void Stop()
		{
			if (IsDisposed)
			{
				return;
			}

			m_Source.Stop();
			Dispose();
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Called by AudioManager every frame while the element is alive.
		/// </summary>
		internal void UpdateElement()
		{
			if (IsDisposed)
			{
				return;
			}

			if (!m_HasStarted)
			{
				if (Time.time >= m_StartTime)
				{
					m_HasStarted = true;
					m_Source.Play();
				}
				return;
			}

			if (m_Source.isPlaying)
			{
				return;
			}

			// An infinite loop only ends when the source can no longer play (no clip).
			if (m_LoopsLeft > 0 && m_Source.clip != null)
			{
				m_LoopsLeft--;
				m_Source.Play();
				return;
			}

			EventHandler<AudioElementEventArgs> onComplete = m_OnComplete;
			Dispose();
			EventUtil.NotifyEvent(onComplete, this, new AudioElementEventArgs(this));
		}
		#endregion

		protected override void DisposeSelf()
		{
			if (m_Source != null)
			{
				UnityEngine.Object.Destroy(m_Source);
				m_Source = null;
			}

			m_OnComplete = null;

			base.DisposeSelf();
		}
	}
}
