/*
 * Cheat command that parses four typed arguments from the input line and passes them to its
 * action. Exec splits the line into at most five pieces, so piece 0 is the command word and the
 * fourth argument keeps any remaining spaces.
 */
using System;
using System.Collections.Generic;

public class CheatsCommand<T1, T2, T3, T4> : CheatsCommandBase
{
	private Action<T1, T2, T3, T4> Action;

	public CheatsCommand(string command,  Action<T1, T2, T3, T4> action, string description = "")
		: base(command, description)
	{
		Action = action;
	}

	public override List<string> GetParameters()
	{
		return new List<string>(new string[] { typeof(T1).Name, typeof(T2).Name, typeof(T3).Name, typeof(T4).Name });
	}

	public override void Exec(string input)
	{
		var param = GetParameters(input, 5);

		if (Action != null)
		{
			Action(GetParam<T1>(param, 1), GetParam<T2>(param, 2), GetParam<T3>(param, 3), GetParam<T4>(param, 4));
		}
	}
}
