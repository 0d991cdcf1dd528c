/*
 * Builds a titled list with one KingdomsCompetitionOtherWarsBlock for each entry of the user's
 * CompetitionRating.OtherKingdomsPairs and relays stage changes to those blocks. CreateControls
 * sets the title and then calls UpdateView. UpdateView creates the blocks, subscribes each block's
 * UpdateStage to this control's UpdateStage event and appends a spacer. UpdateStageHandler later
 * fans a stage change out to every subscribed block.
 */
using UnityEngine;

public class KingdomsCompetitionOtherWars : DynamicControl
{
    public event Parameter2Handler<int, CompetitionStageState> UpdateStage;
    
    private CompetitionData _competitionData;
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();


    public KingdomsCompetitionOtherWars() : base("Competitions/Kingdom/KingdomsCompetitionOtherWars")
    {
    }

    public EZData.Property<string> TitleProperty
    {
        get
        {
            return this._privateTitleProperty;
        }
    }

    public string Title
    {
        get
        {
            return this.TitleProperty.GetValue();
        }
        set
        {
            this.TitleProperty.SetValue(value);
        }
    }

    public override Transform ContentTransform
    {
        get
        {
            return Find("childs");
        }
    }
    
    /// <summary>
    /// Nothing is removed first, so each call appends another full set of blocks and event
    /// subscriptions.
    /// </summary>
    public void UpdateView()
    {
        _competitionData = CoreBase.Game.User.CompetitionRating;
        int count = _competitionData.OtherKingdomsPairs.Count;
        for (int i = 0; i < count; i++)
        {
            KingdomsCompetitionOtherWarsBlock block = AddChild<KingdomsCompetitionOtherWarsBlock>(
                IoCSetup.Resolve<KingdomsCompetitionOtherWarsBlock>(_competitionData.OtherKingdomsPairs[i]));

            UpdateStage += block.UpdateStage;
            AddSpacingBetweenItems(i, count);
        }
    }

    /// <summary>
    /// With no blocks subscribed the event is null and the call does nothing.
    /// </summary>
    public void UpdateStageHandler(int stageIndex, CompetitionStageState stage)
    {
        if (UpdateStage != null)
        {
            UpdateStage(stageIndex, stage);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Title = Language.KingdomsWar.OtherOppositions;
        UpdateView();
    }
    
    /// <summary>
    /// A VBorderSpacingControl(11) is added only after the last item. With count 3, the calls for i
    /// = 0 and 1 return early and i = 2 adds it; with count 0 the loop never calls this method.
    /// </summary>
    protected virtual void AddSpacingBetweenItems(int i, int count)
    {
        if (i != count - 1) return;

        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
    }
}
