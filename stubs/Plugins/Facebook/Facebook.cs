// Stand-in for the Facebook SDK (Facebook.Unity): nobody is logged in.
namespace Facebook.Unity
{
	public interface ILoginResult
	{
		string Error { get; }
	}

	public static class FB
	{
		public static bool IsLoggedIn
		{
			get { return false; }
		}
	}
}

namespace Facebook.MiniJSON
{
	/// <summary>The SDK's JSON helper the client imports; the client calls none of it (it uses SimpleJson).</summary>
	public static class Json
	{
	}
}
