using UnityEngine;

namespace Altetia.Core
{
	/// <summary>
	/// The framework's MonoBehaviour, with the same Dispose contract as KAbstractDisposable.
	/// Disposing it runs DisposeSelf once and destroys its GameObject; destroying the GameObject
	/// disposes it once, so either way round the teardown runs exactly one time.
	/// </summary>
	public abstract class KMonoBehaviour : MonoBehaviour
	{
		#region Variables
		private bool m_IsDisposed;
		private bool m_IsDisposing;
		private bool m_IsDestroyed;
		#endregion

		#region PROPERTIES
		public bool IsDisposed
		{
			get { return m_IsDisposed; }
		}
		#endregion

		#region UNITY METHODS
		public virtual void Awake()
		{
		}

		public virtual void Start()
		{
		}

		private void OnDestroy()
		{
			// The object is already on its way out, so Dispose must not destroy it again.
			m_IsDestroyed = true;
			Dispose();
		}
		#endregion

		#region PUBLIC METHODS
		public void Dispose()
		{
			if (m_IsDisposed || m_IsDisposing)
			{
				return;
			}

			// Set here, not in the base DisposeSelf, so overrides that skip base still count.
			m_IsDisposing = true;
			DisposeSelf();
			m_IsDisposed = true;

			if (!m_IsDestroyed)
			{
				m_IsDestroyed = true;
				// Unity's == also catches an object that is already destroyed.
				if (this != null && gameObject != null)
				{
					Destroy(gameObject);
				}
			}
		}
		#endregion

		#region PROTECTED METHODS
		/// <summary>
		/// Overrides release their own resources and call base.
		/// </summary>
		protected virtual void DisposeSelf()
		{
		}
		#endregion
	}
}
