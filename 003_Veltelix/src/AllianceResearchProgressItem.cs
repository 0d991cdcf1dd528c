/*
 * Wraps an alliance research timer for the progress list. It sets the label, sends speedup taps
 * with the queue key, and sends icon taps to the research list for the research's alliance type.
 */
using Data;

public class AllianceResearchProgressItem : ResearchProgressItem
{
    public AllianceResearchData QueueData { get; private set; }

    protected override bool Helpable { get { return false; } }

    public AllianceResearchProgressItem(AllianceResearchData data) : base(data)
    {
        QueueData = data;
        ActionName = Language.City_Dialog.UpgradingResearch;
    }

    public override void Accelerate()
    {
        PanelManager.ShowAllianceResearchSpeedup(QueueData.QueueKey);
    }

    public override void IconClick()
    {
        PanelManager.OpenResearches(QueueData.AllianceResearchType, -1);
    }
}
