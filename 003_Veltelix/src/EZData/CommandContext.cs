/*
 * Wraps a single Command so binding paths can reach it through GetValue.
 */
namespace EZData
{
	public class CommandContext : IBindingPathTarget
	{
		readonly Command _command;
		public CommandContext(Command command)
		{
			_command = command;
		}

		public Command GetValue()
		{
			return _command;
		}
	}
}
