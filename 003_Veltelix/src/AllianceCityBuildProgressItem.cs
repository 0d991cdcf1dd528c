/*
 * Wraps the alliance stronghold construction timer for the progress list. The base class counts it
 * down from the passed city data, and taps open the stronghold speedup or the alliance city panel.
 */
using Data;

public class AllianceCityBuildProgressItem : ProgressItem
{
    public AllianceCityData QueueData { get; private set; }

    public AllianceCityBuildProgressItem(AllianceCityData city)
        : base(city)
    {
        QueueData = city;
        ActionName = Language.City_Dialog.ConstructingStronghold;
    }

    public override void Accelerate()
    {
        PanelManager.ShowAllianceCitySpeedup();
    }

    public override void IconClick()
    {
        var panelData = new PanelData();
        panelData.Set("alliance", CoreBase.Game.User.Alliance);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceCityPanel>(), panelData, -1f);
    }
}
