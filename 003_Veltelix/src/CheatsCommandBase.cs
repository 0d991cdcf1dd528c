/*
 * Base for console cheat commands. It holds the command name and description, matches input lines,
 * and turns space-separated text into typed arguments for the generic subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public abstract class CheatsCommandBase
{
	private static char[] separators = new char[] { ' ' };

	public CheatsCommandBase(string command, string description = "")
	{
		Command = command;
		Description = description;
	}

	public string Command
	{
		get;
		protected set;
	}

	public string Description
	{
		get;
		protected set;
	}

	public virtual List<string> GetParameters()
	{
		return new List<string>();
	}

	/// <summary>
	/// Matches when the lowercased first word occurs anywhere in Command, so part of a name also
	/// matches. An empty line gives an empty first word, which matches every command.
	/// </summary>
	public bool IsMatch(string input)
	{
		var inputParams = input.Split(new char[] { ' ' });

		if (inputParams.Length > 0)
		{
			return Command.Contains(inputParams[0].ToLowerInvariant());
		}

		return false;
	}


	public override string ToString()
	{
		// A command with int and string parameters prints as its name followed by (Int32,String).
		return Command + "(" + string.Join(",", GetParameters().ToArray()) + ")";
	}

	public abstract void Exec(string input = null);

	/// <summary>
	/// Trims, then splits on spaces into at most count pieces. Empty entries are dropped, so
	/// repeated spaces don't create blank arguments.
	/// </summary>
	protected static string[] GetParameters(string input, int count)
	{
		List<string> parameters = new List<string>(input.Trim().Split(separators, count, StringSplitOptions.RemoveEmptyEntries));
		return parameters.ToArray();
	}

	/// <summary>
	/// A bool is true only for the exact text "1". A number that fails to parse becomes 0, and any
	/// type not listed here gives its default.
	/// </summary>
	protected static T ParseParam<T>(string param)
	{
		Type type = typeof(T);
		if (type.Equals(typeof(bool)))
		{
			return (T)Convert.ChangeType(param == "1", typeof(T));
		}
		else if (type.Equals(typeof(string)))
		{
			return (T)Convert.ChangeType(param, typeof(T));
		}
		else if (type.Equals(typeof(int)))
		{
			int val = 0;
			return (T)Convert.ChangeType(int.TryParse(param, out val) ? val : 0, typeof(T));
		}
		else if (type.Equals(typeof(long)))
		{
			long val = 0;
			return (T)Convert.ChangeType(long.TryParse(param, out val) ? val : 0, typeof(T));
		}
		else if (type.Equals(typeof(float)))
		{
			float val = 0;
			return (T)Convert.ChangeType(float.TryParse(param, out val) ? val : 0, typeof(T));
		}
		else if (type.Equals(typeof(double)))
		{
			double val = 0;
			return (T)Convert.ChangeType(double.TryParse(param, out val) ? val : 0, typeof(T));
		}

		return default(T);
	}

	protected static T GetParam<T>(string[] parameters, int index)
	{
		// A missing argument yields the type's default instead of throwing.
		if (parameters.Length <= index) return default(T);

		return ParseParam<T>(parameters[index]);
	}
}
