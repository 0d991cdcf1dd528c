/*
 * Declares a class whose constructor accepts a server controller and registers nothing.
 */
namespace Server
{
#pragma warning disable 0067, 0414

	public class RunePlugin
	{
		#region Constructors
		#pragma warning disable 1591

		public RunePlugin(ServerController server)
		{
		}
		#pragma warning restore 1591

		#endregion
	}
}
