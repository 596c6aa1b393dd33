using System;

namespace Altetia.Core
{
	/// <summary>
	/// The root of the framework's plain (non-Unity) objects. Dispose runs DisposeSelf once and
	/// then sets IsDisposed; later calls do nothing.
	/// </summary>
	public abstract class KAbstractDisposable : IDisposable
	{
		#region Variables
		private bool m_IsDisposed;
		private bool m_IsDisposing;
		#endregion

		protected KAbstractDisposable()
		{
		}

		#region PROPERTIES
		public bool IsDisposed
		{
			get { return m_IsDisposed; }
		}
		#endregion

		#region PUBLIC METHODS
		public void Dispose()
		{
			// A DisposeSelf that ends up disposing this object again (through an event it raises)
			// returns here instead of running twice.
			if (m_IsDisposed || m_IsDisposing)
			{
				return;
			}

			// Set here, not in the base DisposeSelf, so overrides that skip base still count.
			m_IsDisposing = true;
			DisposeSelf();
			m_IsDisposed = true;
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
