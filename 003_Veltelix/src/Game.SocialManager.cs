public partial class Game
{
	/// <summary>
	/// GoogleSignInPanel reads its State for the account link; CreateSocialManager sets it.
	/// </summary>
	public SocialManager SocialManager { get; private set; }

	partial void CreateSocialManager()
	{
		SocialManager = new SocialManager();
	}
}
