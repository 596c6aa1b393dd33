using System;
using System.Collections.Generic;

namespace Altetia.Command
{
	/// <summary>
	/// Runs its commands strictly in append order: each starts when the one before completes, and
	/// this command completes after the last. A command that completes inside its own Start moves
	/// the sequence straight on. Disposing the sequence disposes its commands.
	/// </summary>
	public class SequentialCommand : BaseCommand
	{
		#region Variables
		private List<BaseCommand> m_Commands = new List<BaseCommand>();
		private BaseCommand m_CurrentCommand;
		private int m_CompletedCount;
		#endregion

		public SequentialCommand() : base()
		{
		}

		#region PROPERTIES
		/// <summary>
		/// The share of commands completed, from 0 to 1; 1 once the sequence is complete.
		/// </summary>
		public float Progress
		{
			get
			{
				if (CurrentState == CommandState.Complete)
				{
					return 1f;
				}
				return m_Commands.Count == 0 ? 0f : (float)m_CompletedCount / m_Commands.Count;
			}
		}
		#endregion

		#region PUBLIC METHODS
		public void AppendCommand(BaseCommand _command)
		{
			m_Commands.Add(_command);
		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			m_CompletedCount = 0;
			StartNextCommand();
		}
		#endregion

		#region PRIVATE METHODS
		private void StartNextCommand()
		{
			if (m_CompletedCount >= m_Commands.Count)
			{
				m_CurrentCommand = null;
				DispatchComplete();
				return;
			}

			m_CurrentCommand = m_Commands[m_CompletedCount];
			m_CurrentCommand.OnComplete += HandleCommandOnComplete;
			m_CurrentCommand.Start();
		}

		private void HandleCommandOnComplete(object _sender, EventArgs _args)
		{
			BaseCommand command = (BaseCommand)_sender;
			command.OnComplete -= HandleCommandOnComplete;

			// A handler of the same event may have disposed the sequence already.
			if (IsDisposed || command != m_CurrentCommand)
			{
				return;
			}

			m_CompletedCount++;
			StartNextCommand();
		}
		#endregion

		#region Disposal
		protected override void DisposeSelf()
		{
			if (m_CurrentCommand != null)
			{
				m_CurrentCommand.OnComplete -= HandleCommandOnComplete;
				m_CurrentCommand = null;
			}

			for (int i = 0, icount = m_Commands.Count; i < icount; i++)
			{
				m_Commands[i].Dispose();
			}
			m_Commands.Clear();

			base.DisposeSelf();
		}
		#endregion
	}
}
