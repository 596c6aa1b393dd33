/*
 * Base for managers with an enabled flag fixed at construction and an availability flag that
 * starts true; subclasses can change either through the protected setters and can extend
 * DisposeSelf.
 */
using UnityEngine;
using Altetia.Core;

namespace DRAVAVAN.Common.Manager{
	public class BaseManager : KAbstractDisposable
	{
		protected bool m_IsEnabled;
		protected bool m_IsAvailable;
		public bool IsEnabled {
			get{
				return m_IsEnabled;
			}
			protected set{
				m_IsEnabled = value;
			}
		}

		public bool IsAvailable {
			get {
				return m_IsAvailable;
			}

			protected set {
				 m_IsAvailable = value;
			}
		}

		public BaseManager(bool _isEnabled)
		{
			m_IsEnabled = _isEnabled;
			m_IsAvailable = true;
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf ();
		}
	}
}
