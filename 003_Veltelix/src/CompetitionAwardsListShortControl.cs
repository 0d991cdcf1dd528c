/// <summary>
/// The short list of a competition's rewards in a system mail: a title over the reward rows added to it.
/// </summary>
public class CompetitionAwardsListShortControl : DynamicControl
{
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

    public CompetitionAwardsListShortControl()
        : base("Competitions/CompetitionAwardsListShortControl")
    {
    }

    public EZData.Property<string> TitleProperty
    {
        get
        {
            return _privateTitleProperty;
        }
    }

    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }
}
