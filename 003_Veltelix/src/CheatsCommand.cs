/*
 * Cheat command with no arguments; Exec ignores its input and runs the action if one is set.
 */
using System;

public  class CheatsCommand : CheatsCommandBase
{
	private Action Action;

	public CheatsCommand(string command,  Action action, string description = "")
		: base(command, description)
	{
		Action = action;
	}

	public override void Exec(string input = null)
	{
		if (Action != null)
		{
			Action();
		}
	}
}
