/*
 * On start, destroys every root object in the scene except itself and whitelisted names, then
 * loads SceneToLoadName once after DelayTime seconds.
 */
using UnityEngine;
using Altetia.Core;
using System;

namespace Altetia.Util
{
	public class DestroyAllUtil : KMonoBehaviour 
	{
		#region Variables
		[SerializeField]
		public float DelayTime = 1f;
		[SerializeField]
		public string SceneToLoadName;
		[SerializeField]
		public string[] WhiteList;
		private bool m_IsDelayComplete;
		private float m_ElapsedTime = 0f;
		#endregion
		
		public override void Start()
		{
			base.Start();
			
			// Destroy all previous game objects
			Transform[] transforms = FindObjectsOfType<Transform>() as Transform[];			
			Transform trans;
			Transform thisTransform = this.transform;
			for (int i = 0, icount = transforms.Length; i < icount; i++)
			{
				trans = transforms[i];
				// Only root objects are destroyed, taking their children with them; names are
				// compared in lower case, so a white-list entry "Audio" also spares "audio".
				if (trans.parent == null && trans != thisTransform && !IsOnWhiteList(trans.name.ToLower()))
				{
					Destroy(trans.gameObject);
				}
			}
			
			m_ElapsedTime = 0f;
			m_IsDelayComplete = false;
		}
		
		public void Update()
		{
			m_ElapsedTime += Time.deltaTime;
			
			// Wait for the delay to load the scene.
			if (!m_IsDelayComplete && m_ElapsedTime > this.DelayTime)
			{
				// The flag keeps the scene from being loaded again while Update keeps running.
				m_IsDelayComplete = true;
				Application.LoadLevel(SceneToLoadName);
			}
		}
		
		private bool IsOnWhiteList(string _name)
		{
			string whiteListName;
			
			// WhiteList must be assigned; each entry is lowercased on every call.
			for (int i = 0, icount = WhiteList.Length; i < icount; i++)
			{
				whiteListName = WhiteList[i].ToLower();
				if (whiteListName == _name)
				{
					return true;
				}
			}
			
			return false;
		}
	}
}
