/*
 * Shows the progress of the alliance city research for the block's recipe and lets the player
 * cancel it or speed it up. RecipeUpdated finds the matching research, stores it in QueueData and
 * shows the block, or hides the block when no research is running. UpdateProgressTime reads the
 * remaining and total time from QueueData. Cancel availability follows the user's alliance rank
 * and is refreshed on alliance changes between CreateControls and Clean.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceCityRecipeProgressBlock : ProgressBlock
{
    protected Data.AllianceCityRecipeResearchData QueueData;

    public AllianceCityRecipeProgressBlock() : base("Blocks/RecipeProgress")
    {
    }

    protected override void RecipeUpdated()
    {
        base.RecipeUpdated();

        if (Data == null) return;

        Data.AllianceCityRecipeResearchData r;
        CoreBase.Game.User.AllianceCity.RecipeResearches.TryGetValue(Data.Get<DictionaryInfo.AllianceCityRecipe>("recipe").Id, out r);

        // No research for this recipe means it finished or was cancelled. The parent panel closes
        // only if closePanelAfterComplete was set.
        if (r == null)
        {
            Visible = false;

            if (Data.Get<bool>("closePanelAfterComplete"))
                PanelManager.Close(ParentPanel);

            return;
        }

        // For an upgrade research, the panel's closePanelAfterResearch choice is copied into
        // closePanelAfterComplete, which the branch above reads once the research is gone.
        if (r.UpdateType == AllianceCityUpdateType.Upgrade)
            Data.Set("closePanelAfterComplete", Data.Get<bool>("closePanelAfterResearch"));

        QueueData = r;
        Visible = true;

        Title = Language.ClanCity.DraftBeingStudied;
    }

    protected override void UpdateProgressTime()
    {
        if (QueueData == null) return;

        FreeBoostEnabled = false;
        TimeSeconds = QueueData.RemainingTime;
        // Elapsed time divided by total time sets the bar position.
        ScrollValue = (QueueData.TotalTime - QueueData.RemainingTime) / QueueData.TotalTime;
        HelpEnabled = false;
    }

    public override void CancelClick()
    {
        base.CancelClick();
        ShowCancelResearch();
    }

    public override void BoostClick()
    {
        base.BoostClick();
        ShowResearchSpeedup();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;

        UpdateCancelButton();
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
    }

    private void AllianceChangedHandler(UpdateTypes updateTypes)
    {
        if (!IsCreated) return;
        UpdateCancelButton();
    }

    private void UpdateCancelButton()
    {
        CancelEnabled = CoreBase.Game.User.IsAllianceLeaderOrRang4;
    }

    protected virtual void ShowCancelResearch()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.ClanCity.AreYouSureYouWantCanceStudyingOfDraft, () =>
        {
            var panel = PanelManager.Instance.ActivePanel;

            // Rank is checked again on confirm, because it may have changed while the dialog was
            // open.
            if (CoreBase.Game.User.IsAllianceLeaderOrRang4)
                CoreBase.Server.AllianceCity.CancelResearchRecipe(QueueData.TimerKey);
            else
                PanelManager.OpenWarningDialog(Language.Message.Warnings[35]);

            PanelManager.Close(panel);
        },
        Language.Common.Yes,
        PanelManager.Back,
        Language.Common.Noo);
    }

    protected virtual void ShowResearchSpeedup()
    {
        PanelManager.ShowAllianceCityRecipeSpeedup(QueueData.RecipeId);
    }
}
