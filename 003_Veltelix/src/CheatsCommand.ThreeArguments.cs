/*
 * Cheat command with three typed arguments. Exec splits the line into at most four pieces, so the
 * third argument takes the rest of the line, and any missing argument gets its type's default.
 */
using System;
using System.Collections.Generic;

public  class CheatsCommand<T1, T2, T3> : CheatsCommandBase
{
	private Action<T1, T2, T3> Action;

	public CheatsCommand(string command, Action<T1, T2, T3> action, string description = "")
		: base(command, description)
	{
		Action = action;
	}

	public override List<string> GetParameters()
	{
		return new List<string>(new string[] { typeof(T1).Name, typeof(T2).Name, typeof(T3).Name });
	}

	public override void Exec(string input)
	{
		var param = GetParameters(input, 4);

		if (Action != null)
		{
			Action(GetParam<T1>(param, 1), GetParam<T2>(param, 2), GetParam<T3>(param, 3));
		}
	}
}
