using System;
using System.Collections.Generic;
using Altetia.AssetManagement;
using Altetia.Core;
using Altetia.Events;
using UnityEngine;

namespace Altetia.Audio
{
	/// <summary>
	/// Plays sounds by asset key (for example "genericButtonClick.wav"), each on its own
	/// AudioSource on this object. The clips are managed assets of the loaded asset libraries.
	/// </summary>
	public class AudioManager : KMonoBehaviour
	{
		#region Variables
		private List<AudioElement> m_Elements = new List<AudioElement>();
		private bool m_IsMasterMuted;
		#endregion

		#region Static
		/// <summary>
		/// Makes the manager on its own object, which survives scene loads.
		/// </summary>
		public static AudioManager Create()
		{
			GameObject audioManagerObject = new GameObject("[Audio Manager]");
			DontDestroyOnLoad(audioManagerObject);
			return audioManagerObject.AddComponent<AudioManager>();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Mutes every playing sound and every sound played later.
		/// </summary>
		public bool IsMasterMuted
		{
			get { return m_IsMasterMuted; }
			set
			{
				m_IsMasterMuted = value;
				for (int i = 0, icount = m_Elements.Count; i < icount; i++)
				{
					m_Elements[i].IsMuted = value;
				}
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Loops is the number of extra plays, -1 for endless; the delay is in seconds. A key that
		/// names no audio clip logs an error and gives a silent element that ends at once. Groups
		/// are only passed through by callers; sounds of every group play side by side.
		/// </summary>
		public AudioElement Play(string _key, int _group = -1, int _loops = 0, float _delay = 0f, EventHandler<AudioElementEventArgs> _onComplete = null)
		{
			AudioClip clip = GetClip(_key);
			AudioSource source = gameObject.AddComponent<AudioSource>();
			AudioElement element = new AudioElement(source, clip, _loops, _delay, _onComplete, m_IsMasterMuted);
			m_Elements.Add(element);
			return element;
		}
		#endregion

		#region Unity Methods
		public void Update()
		{
			if (m_Elements.Count == 0)
			{
				return;
			}

			// A copy is walked because completion callbacks may play new sounds.
			AudioElement[] elements = m_Elements.ToArray();
			for (int i = 0; i < elements.Length; i++)
			{
				elements[i].UpdateElement();
			}

			m_Elements.RemoveAll(element => element.IsDisposed);
		}
		#endregion

		#region Private Methods
		private AudioClip GetClip(string _key)
		{
			UnityEngine.Object asset = null;
			try
			{
				asset = AssetManager.Instance.GetManagedAsset<UnityEngine.Object>(_key);
			}
			catch (Exception e)
			{
				Debug.LogError("[Audio Manager] - Unable to get asset " + _key + ": " + e.Message);
				return null;
			}

			AudioClip clip = asset as AudioClip;
			if (clip == null)
			{
				Debug.LogError("[Audio Manager] - Asset " + _key + " is not an audio clip");
			}
			return clip;
		}
		#endregion

		protected override void DisposeSelf()
		{
			for (int i = 0, icount = m_Elements.Count; i < icount; i++)
			{
				m_Elements[i].Dispose();
			}
			m_Elements.Clear();

			base.DisposeSelf();
		}
	}
}
