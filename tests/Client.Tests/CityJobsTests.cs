using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The city, economy, hero and equipment jobs (1-20 of shared/analysis/jobs.md): each screen opened through
	/// PanelManager in the started game, on data the test puts in as server messages.
	/// </summary>
	[Collection("PlayerLoop")]
	public class CityJobsTests
	{
		[Fact]
		public void Job05MainMenuOpensOverTheCity()
		{
			TestGame.Start();
			PanelManager.ShowMainMenu();

			MainMenuPanel menu = TestGame.Opened<MainMenuPanel>();
			Assert.IsType<Veltelix.MainMenuPanel>(menu);
			Assert.Equal(Language.BottomPanel.Menu, menu.Caption);
		}
	}
}
