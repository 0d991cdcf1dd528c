/*
 * Shows a compact dialog with a caption and a bonus control for the competition stored in Data
 * under "competition", and closes itself when that competition is deleted. The handler added in
 * CreateControls is removed in Clean.
 */
using Braredex.Vikings.Server.API.Model;

public class MonsterDailyQuestBonusDialog : CompactDialog
{
    public MonsterDailyQuestBonusDialog() : base("EmptyDialogWithShading")
    {
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.Deleted -= EventDeleteHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        string captionText = Language.Message.Attention;

        var competition = Data.Get<CompetitionData>("competition");

        // An invasion competition gets the spirit caption when its monster is in a neutral in-city
        // location, and the invaders caption otherwise.
        if (competition.CompetitionsType == Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Invasion)
        {
            var isSpirit = competition.MonsterLocationKind == Braredex.Vikings.Server.API.Dictionary.LocationKind.NeutralInCity;
            captionText = isSpirit ? Language.Advisor.Spirit : Language.InvadersReport_Dialog.InvadersCaption;
        }

        // This check runs last, so a competition with that monster kind shows the attention
        // caption even when it is an invasion.
        if (DataHelper.IsMonsterInCompetition(competition, MonsterKind.SulfRiderMonsterWithAdditionalRewards))
        {
            captionText = Language.Message.Attention;
        }

        AddCompactControl(AddChild(new DialogCaptionControl(captionText, width: 570)));

        var bg = AddChild(new ModalBackground());
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(3)));
        AddCompactControl(bg.AddChild(IoCSetup.Resolve<MonsterDailyQuestBonusControl>()));

        AddBottomSpacing(bg);

        CoreBase.Game.CompetitionsManager.Deleted += EventDeleteHandler;
    }

    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(15)));
    }

    private void EventDeleteHandler(CompetitionData competitionData)
    {
        var competition = Data.Get<CompetitionData>("competition");
        // Deletions are matched by TimerId. A deletion of another competition, or a missing stored
        // competition, leaves the dialog open.
        if (competition == null ||
            competition.TimerId != competitionData.TimerId)
            return;

        PanelManager.Back();
    }
}
