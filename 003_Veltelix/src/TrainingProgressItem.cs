/// <summary>
/// Progress entry for warrior training: the icon opens the building panel of the current city's
/// first barracks, passing 2, when one exists, and acceleration opens the training speedup for this
/// queue.
/// </summary>
public class TrainingProgressItem : ProgressItem
{
    public TrainingProgressItem(Data.UnitData unit) :base(unit)
    {
        QueueData = unit;
        ActionName = Language.City_Dialog.TrainingWarriors;
    }

    public Data.UnitData QueueData { get; private set; }

    public override void Accelerate()
    {
        PanelManager.ShowUnitTrainingSpeedup(QueueData.CityId, QueueData.QueueKey);
    }

    public override void IconClick()
    {
        var barracks = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Barracks, CoreBase.Game.User.CurrentCityId);
        if (barracks.Count == 0) return;
        PanelManager.OpenBuildingPanel(barracks[0], 2);
    }
}
