/*
 * Cheat command with two typed arguments. The input is split into at most three pieces, piece 0
 * being the command word, and the second argument keeps any trailing text.
 */
using System;
using System.Collections.Generic;

public class CheatsCommand<T1, T2> : CheatsCommandBase
{
	private Action<T1, T2> Action;

	public CheatsCommand(string command, Action<T1, T2> action, string description = "")
		: base(command, description)
	{
		Action = action;
	}

	public override List<string> GetParameters()
	{
		return new List<string>(new string[] { typeof(T1).Name, typeof(T2).Name });
	}

	public override void Exec(string input)
	{
		var param = GetParameters(input, 3);

		if (Action != null)
		{
			Action(GetParam<T1>(param, 1), GetParam<T2>(param, 2));
		}
	}
}
