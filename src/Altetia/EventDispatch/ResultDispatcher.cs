/*
 * Signals how an operation ended. Callers subscribe to OnSuccess or OnFail, and the operation
 * calls Success or Fail. Both set IsComplete before raising the event, so handlers already see it
 * as true. The generic subclass adds a Result value, which must be set with SetResult before
 * Success if handlers are to read it.
 */
namespace Altetia.EventDispatch
{
	using System;
	using Altetia.Core;

	public class ResultDispatcher : KAbstractDisposable
	{
		#region PROPERTIES
		public bool IsComplete {get; private set;}
		#endregion

		#region DELEGATES
		public event EventHandler OnSuccess;
		public event EventHandler OnFail;
		#endregion

		#region PUBLIC METHODS
		public ResultDispatcher() : base()
		{
			IsComplete = false;
		}
		
		/// <summary>
		/// Neither method checks IsComplete, so a second call raises its event again.
		/// </summary>
		public virtual void Fail()
		{
			IsComplete = true;
			EventUtil.NotifyEvent( OnFail, this );
		}

		public virtual void Success()
		{
			IsComplete = true;
			EventUtil.NotifyEvent( OnSuccess, this );
		}
		#endregion		
		
		protected override void DisposeSelf()
		{	
			OnSuccess = null;
			OnFail = null;
			
			base.DisposeSelf();
		}
	}

	public class ResultDispatcher<T> : ResultDispatcher
	{
		#region PROPERTIES
		public T Result {get; private set;}
		#endregion
		
		#region PUBLIC METHODS
		public ResultDispatcher()
		{
			m_IsResultSet = false;
		}

		public void SetResult( T result )
		{
			m_IsResultSet = true;
			Result = result;
		}    
		
		public override void Success()
		{
			base.Success();
		}
		#endregion
		
		#region PRIVATE PROPERTIES
		private bool m_IsResultSet;
		#endregion
		
	}
}
