/*
 * Shows a personal-achievements warning line, using the given text or, when none is given, the
 * localized message about not earning personal points during the event.
 */
using UnityEngine;
using EZData;
using static Language;

public class CompetitionPersonalAchievementsWarningControl : DynamicControl
{
    public CompetitionPersonalAchievementsWarningControl(string text = null)
        : base("Competitions/Achievements/CompetitionPersonalAchievementsInfoWarning")
    {
        // Only null falls back to the default, and an empty string is kept as given.
        Text = text ?? Language.KingdomsWar.YouCannotGetPersonalPointsDuringEvent;
    }
    
    private readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty { get { return _privateTextProperty; } }
    
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

}
