/// <summary>
/// Wraps a given HeroData. Create returns the shared UserHeroDataProvider for the current city's
/// hero, null for null data, and otherwise a container-resolved HeroDataProvider.
/// </summary>
public class HeroDataProvider : HeroDataProviderBase
{
    private Data.HeroData _heroData;

    public HeroDataProvider(Data.HeroData heroData)
    {
        _heroData = heroData;
    }

    protected override Data.HeroData HeroData
    {
        get { return _heroData; }
    }

    public static HeroDataProviderBase Create(Data.HeroData heroData)
    {
        if (heroData == CoreBase.Game.User.CurrentCity.Hero) return UserHeroDataProvider.Instance;

        return heroData == null ? null : IoCSetup.Resolve<HeroDataProvider>(new object[] {heroData});
    }
}
