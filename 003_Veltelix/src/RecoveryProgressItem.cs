/// <summary>
/// Progress entry for a warrior recovery queue: the icon opens the building panel of the current
/// city's first hospital, passing 1, when one exists, and acceleration opens the hospital speedup
/// for this queue.
/// </summary>
public class RecoveryProgressItem : ProgressItem
{
    public RecoveryProgressItem(Data.RecoveryData queueData) : base(queueData)
    {
        QueueData = queueData;
        ActionName = Language.City_Dialog.RecoveringWarriors;
    }

    public Data.RecoveryData QueueData { get; private set; }

    public override void IconClick()
    {
        base.IconClick();
        var hospitals = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Hospital, CoreBase.Game.User.CurrentCityId);
        if (hospitals.Count == 0) return;
        PanelManager.OpenBuildingPanel(hospitals[0], 1); 
    }

    public override void Accelerate()
    {
        PanelManager.ShowHospitalSpeedup(QueueData.CityId, QueueData.QueueKey);
    }
}
