/*
 * Fills a text block with the description of one competition type, choosing the text once in
 * CreateControls after the base has built the prefab. The competition is looked up by the
 * "timerId" data value. When that competition exists and belongs to the MongolianEmpire kingdom,
 * the personal and clan competitions use their empire texts instead.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Kingdom;
using UnityEngine;
using CompetitionsType = Braredex.Vikings.Server.API.Dictionary.CompetitionsType;

public class CompetitionDescriptionBlock : DynamicControl
{
	private readonly CompetitionsType _competitionType;
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public CompetitionDescriptionBlock(CompetitionsType competitionType) : base("Competitions/CompetitionDescriptionBlock")
    {
        _competitionType = competitionType;
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public override Transform ContentTransform
    {
        // Children of this block are placed under its "Text" child.
        get { return Find("Text"); }
    }

	protected override void CreateControls()
	{
		base.CreateControls();
		CompetitionData data;
		// A missing id leaves data null, and the non-empire texts are then used.
		CoreBase.Game.User.Competitions.TryGetValue(Data.Get<int>("timerId"), out data);

		bool isMongolGame = data != null && data.KingdomType == KingdomType.MongolianEmpire;

		// Competition types not listed here leave Text unchanged.
		switch (_competitionType)
		{
			case CompetitionsType.AlsingCompetition:
				if (isMongolGame)
					Text = Language.EmperorKingdom.DescriptionPersonalCompetition_Kill;
				else
					Text = Language.DailyCompetitions_Dialog.ThisIsAPersonalCompetitionConductedBetweenAllJarlsMeaningOfCompetitionIsSimpleAllJarlsCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPoints;
				break;

			case CompetitionsType.AllianceCompetition:
				if (isMongolGame)
					Text = Language.EmperorKingdom.DescriptionClanCompetition_Kill;
				else
					Text = Language.DailyCompetitions_Dialog.ThisClanCompetitionConductedAmongAllClansMeaningOfCompetitionIsSimpleAllClansAreCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPointsPleaseNoteThatThisCompetitionMayParticipateOnlyClan;
				break;

			// Both kingdoms-war variants share one text.
			case CompetitionsType.KingdomsWarCompetitionUnquestionableUsage:
			case CompetitionsType.KingdomsWarCompetitionQuestionableUsage:
				Text = Language.DailyCompetitions_Dialog.ThisCompetitionBetweenKingdomsWhichAnyJarl_Text1;
				break;

			case CompetitionsType.AllianceVsAllianceCompetition:
				Text = Language.DailyCompetitions_Dialog.BattleOfClansGlobalCompetitionBetweenClansFomAroundUnitedKingdom;
				break;

			case CompetitionsType.Undefined:
				Text = "Undefined";
				break;
		}
	}
}
