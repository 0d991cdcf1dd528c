/*
 * Shows a bonus dialog: a caption, then a bonus control resolved through IoCSetup inside a modal
 * background, spaced for compact layout. CreateControls subscribes to CompetitionsManager.Deleted
 * and Clean unsubscribes. While subscribed, the dialog closes itself if the competition it was
 * opened for is deleted.
 */
using EZData;

public class DailyQuestBonusDialog : CompactDialog
{
    public DailyQuestBonusDialog() : base("EmptyDialogWithShading") { }
    
    public EZData.Collection<MonsterItem> Skins { get { return _privateSkins;} }
    private readonly EZData.Collection<MonsterItem> _privateSkins = new EZData.Collection<MonsterItem>(false);
    
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.Deleted -= EventDeleteHandler;
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.DailyCompetitions_Dialog.Bonus)));

        var bg = this.AddChild<ModalBackground>(new ModalBackground());

        AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3)));

        AddCompactControl(bg.AddChild<DailyQuestBonusControl>(IoCSetup.Resolve<DailyQuestBonusControl>()));

        AddBottomSpacing(bg);

        CoreBase.Game.CompetitionsManager.Deleted += EventDeleteHandler;
    }
    
    /// <summary>
    /// Virtual hook so subclasses can replace the default 15-unit bottom spacing.
    /// </summary>
    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(15)));
    }
    
    void EventDeleteHandler(CompetitionData competitionData)
    {
        var competition = Data.Get<CompetitionData>("competition");

        // Deletions are matched by TimerId against the "competition" entry in Data. If that entry
        // is missing, or another competition is deleted, the dialog stays open.
        if (competition == null || competition.TimerId != competitionData.TimerId)
        {
            return;
        }

        PanelManager.Back();
    }
}
