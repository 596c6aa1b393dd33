using System;
using Altetia.Core;

namespace Altetia.Command
{
	/// <summary>
	/// The base of every command. Start sets CurrentState to Running and does the work; the work
	/// ends with DispatchComplete, which may run inside Start.
	/// </summary>
	public abstract class BaseCommand : KAbstractDisposable, ICommand
	{
		#region Events
		public event EventHandler OnComplete;
		#endregion

		#region PROPERTIES
		public CommandState CurrentState { get; protected set; }
		#endregion

		protected BaseCommand() : base()
		{
			CurrentState = CommandState.Idle;
		}

		#region PUBLIC METHODS
		public abstract void Start();
		#endregion

		#region PROTECTED METHODS
		protected void DispatchComplete()
		{
			CurrentState = CommandState.Complete;
			OnComplete.NotifyEvent(this);
		}

		protected override void DisposeSelf()
		{
			OnComplete = null;
			base.DisposeSelf();
		}
		#endregion
	}
}
