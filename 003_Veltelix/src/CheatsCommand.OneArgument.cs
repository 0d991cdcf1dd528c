/*
 * Cheat command with one typed argument. Splitting into at most two pieces leaves everything after
 * the command word, spaces included, as that argument.
 */
using System;
using System.Collections.Generic;

public class CheatsCommand<T1> : CheatsCommandBase
{
	private Action<T1> Action;

	public CheatsCommand(string command, Action<T1> action, string description = "")
		: base(command, description)
	{
		Action = action;
	}

	public override List<string> GetParameters()
	{
		return new List<string>(new string[] { typeof(T1).Name });
	}

	public override void Exec(string input)
	{
		var param = GetParameters(input, 2);

		if (Action != null)
		{
			Action(GetParam<T1>(param, 1));
		}
	}
}
