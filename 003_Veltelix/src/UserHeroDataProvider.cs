/*
 * Exposes the current city's hero through the provider base, as a lazily resolved shared instance.
 */
using Data;

public class UserHeroDataProvider : HeroDataProviderBase
{
	private static UserHeroDataProvider _instance;

	protected override HeroData HeroData => CoreBase.Game.User.CurrentCity.Hero;

	public static UserHeroDataProvider Instance => _instance ?? (_instance = IoCSetup.Resolve<UserHeroDataProvider>());
}
