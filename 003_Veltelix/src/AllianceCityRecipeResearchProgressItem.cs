/*
 * Wraps an alliance city recipe research timer for the progress list; the speedup and icon taps
 * both open panels keyed by the recipe id.
 */
using Data;

public class AllianceCityRecipeResearchProgressItem : ProgressItem
{
    public AllianceCityRecipeResearchData QueueData { get; private set; }

    protected override bool Helpable { get { return true; } }

    public AllianceCityRecipeResearchProgressItem(AllianceCityRecipeResearchData data)
        : base(data)
    {
        // With the free-boost check off, the base frame update keeps FreeBoostEnabled false
        // however little time remains.
        _checkFreeAcceleration = false;
        ActionName = Language.ClanCity.ExaminedDraft_Panel;
        QueueData = data;
    }

    public override void Accelerate()
    {
        PanelManager.ShowAllianceCityRecipeSpeedup(QueueData.RecipeId);
    }

    public override void IconClick()
    {
        if (QueueData != null)
            PanelManager.OpenRecipePanel(QueueData.RecipeId);
    }
}
