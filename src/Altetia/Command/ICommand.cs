/*
 * Defines a startable command with an Idle, Running or Complete state and a completion event.
 */
using System;

namespace Altetia.Command
{
	public enum CommandState
	{
		Idle,
		Running,
		Complete
	}

	public interface ICommand
	{
		event EventHandler OnComplete;

		CommandState CurrentState{ get; }
		
		void Start();
	}
}
