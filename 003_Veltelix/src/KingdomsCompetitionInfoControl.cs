/*
 * Shows a descriptive text chosen by the competition type in the control's Data and closes by
 * going back one panel. The content transform is looked up once on first access and cached.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class KingdomsCompetitionInfoControl : DynamicControl
{
    public KingdomsCompetitionInfoControl() : base("Competitions/Kingdom/KingdomsCompetitionInfoControl")
    {
    }

    private Transform _contentTransform;

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    /// <summary>
    /// The "content" transform is found on first access and reused after that.
    /// </summary>
    public override Transform ContentTransform { get { return _contentTransform ?? (_contentTransform = Find("content")); } }

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        // Plays the click sound, then returns to the previous panel.
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Text = GetText();
    }
    
    private string GetText()
    {
        // KingdomBattle gets the throne battle description; every other type gets the general
        // kingdoms competition text.
        switch (Data.Get<CompetitionsType>("CompetitionsType"))
        {
            case CompetitionsType.KingdomBattle:
                return Language.EmperorKingdom.BattleOfThrone_Discription;
            default:
                return Language.DailyCompetitions_Dialog.ThisCompetitionBetweenKingdomsWhichAnyJarl_Text;
        }
    }
}
