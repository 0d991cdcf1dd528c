/// <summary>
/// Lays out the profile screen from a fixed prefab: CreateControls stacks the user info, town, hero
/// and alliance blocks in that order, and calls a spacing hook after each block and once at the
/// top. Subclasses supply the spacing, but not the block order.
/// </summary>
public abstract class ProfileContainer : DynamicControl
{
    private readonly Data.UserStatistic _userStatistic;

    protected ProfileContainer(Data.UserStatistic userStatistic)
        : base("BuildingsPanel/Castle/ProfileContainer")
    {
        _userStatistic = userStatistic;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        TopSpacing();
        // Only the user info block receives the statistics; the other blocks are resolved without
        // arguments.
        AddChild(IoCSetup.Resolve<ProfileInfoBlock>(_userStatistic));
        ProfileInfoBlockSpacing();
        AddChild(IoCSetup.Resolve<TownInfoBlock>());
        TownInfoBlockSpacing();
        AddChild(IoCSetup.Resolve<ProfileHeroBlock>());
        ProfileHeroBlockSpacing();
        AddChild(IoCSetup.Resolve<ProfileAllianceBlock>());
        ProfileAllianceBlockSpacing();
    }

    protected abstract void TopSpacing();
    protected abstract void ProfileInfoBlockSpacing();
    protected abstract void TownInfoBlockSpacing();
    protected abstract void ProfileHeroBlockSpacing();
    protected abstract void ProfileAllianceBlockSpacing();
}
