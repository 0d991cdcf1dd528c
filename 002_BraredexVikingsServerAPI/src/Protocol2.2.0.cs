/*
 * Holds string constants nested as Protocol2.Login.AuthCommand; being const, their values are
 * compiled into each caller.
 */
namespace Braredex.Vikings.Server.API
{
	public class Protocol2
	{
		public const string Command = "e";

		public class Login
		{
			public static class AuthCommand
			{
				public const string Key = "scl.atn";

				public const string Version = "v";

				public const string Network = "nid";
			}
		}
	}
}
