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
