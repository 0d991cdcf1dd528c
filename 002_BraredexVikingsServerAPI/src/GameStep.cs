/*
 * Ordered stages of a client's start from loading to game start.
 */
namespace Braredex.Vikings.Server.API
{
	public enum GameStep
	{
		Undefined,
		LoadingStarted,
		LoadingFinished,
		WelcomeScreen,
		IntroStarted,
		IntroFinished,
		TutorialStarted,
		TutorialFinished,
		GameStarted
	}
}
