/// <summary>
/// Ace state filter option whose base id is always 0.
/// </summary>
public class AcesFilterTypeSearchModel : SearchModel
{
    public AcesFilterTypeSearchModel(AcesListFilterControl.AceStateFilterType key, string title)
        : base(title, 0)
    {
        Key = key;
    }

    public AcesListFilterControl.AceStateFilterType Key { get; private set; }
}
