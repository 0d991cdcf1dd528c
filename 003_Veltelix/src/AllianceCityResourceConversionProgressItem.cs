/*
 * Shows an alliance city resource conversion in the progress queue, labelled as in progress;
 * speeding it up opens the conversion speedup for the resource being produced.
 */
using Data;

public class AllianceCityResourceConversionProgressItem : ProgressItem
{
    public AllianceCityConversionData QueueData { get; private set; }

    public AllianceCityResourceConversionProgressItem(AllianceCityConversionData data)
        : base(data)
    {
        QueueData = data;
        ActionName = Language.ClanCity.ResourceTransformationProcessInProgress;
    }

    public override void Accelerate()
    {
        PanelManager.ShowAllianceCityConversionSpeedup(QueueData.ResultResourceType);
    }
}
