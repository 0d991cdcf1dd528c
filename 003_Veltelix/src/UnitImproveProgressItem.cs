/*
 * Progress entry for a troop improvement queue that can ask the alliance for help, with free
 * acceleration checking turned off. HelpProcess sends an improve help request only when the user
 * holds no UnitImprove request for this queue key. Accelerate opens the improve speedup and the
 * icon opens the improve panel for this improvement.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class UnitImproveProgressItem : ProgressItem {
    public UnitImproveProgressItem(UnitImproveQueueData data) : base(data) {
        ActionName = Language.City_Dialog.UpgradingTypeTroops;
        QueueData = data;
        _checkFreeAcceleration = false;
    }

    public UnitImproveQueueData QueueData {get; private set; }

    protected override bool Helpable {
        get { return true; }
    }

    public override void Accelerate() {
        PanelManager.ShowUnitImproveSpeedup(QueueData.QueueKey);
    }

    public override void IconClick() {
        if (QueueData != null) {
            PanelManager.OpenUnitsImprove(CoreBase.Game.User.CurrentCityId, QueueData.ImproveId);
        }
    }

    public override void HelpProcess() {
        // Returning when a request already exists keeps the same queue key from being sent twice.
        if (!IsHelpAvailable) {
            return;
        }
        CoreBase.Server.Alliance.RequestUnitImproveHelp(QueueData.QueueKey);
    }

    public override bool IsHelpAvailable {
        get { return !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.UnitImprove, QueueData.QueueKey); }
    }
}
