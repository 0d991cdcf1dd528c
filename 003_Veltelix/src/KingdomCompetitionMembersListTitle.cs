/*
 * Shows a single title label bound through an EZData string property, set on creation to the
 * localized text about jarls without points.
 */
using EZData;

// ReSharper disable once CheckNamespace
public class KingdomCompetitionMembersListTitle : DynamicControl
{
    public KingdomCompetitionMembersListTitle() : base("Competitions/Kingdom/KingdomCompetitionMembersListTitle")
    {
    }

    /// <summary>
    /// Backing property that the prefab binds to; Title reads and writes through it.
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Title = Language.KingdomsWar.JarlsWithoutPoints;
    }
}
