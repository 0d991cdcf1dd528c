/*
 * Progress entry for a research queue that supports free completion and alliance help. Accelerate
 * opens the research speedup, and the free path asks the server to complete the queue by key.
 * HelpProcess sends a research help request only when the user has no request for this queue key
 * yet. The icon opens the research list at this research's type.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchProgressItem : ProgressItem {
    private readonly ResearchData _data;

    public ResearchProgressItem(ResearchData data) : base(data){
        _data = data;
        _checkFreeAcceleration = true;
        ActionName = Language.City_Dialog.UpgradingResearch;
        QueueData = data;
    }

    public ResearchData QueueData { get; private set; }

    protected override bool Helpable {
        get { return true; }
    }
    
    protected override FreeSpeedupProcessType FreeSpeedupProcessType {
        get { return global::FreeSpeedupProcessType.Research; }
    }

    public override void Accelerate() {
        PanelManager.ShowResearchSpeedup(QueueData.QueueKey);
    }

    protected override void FreeAccelerateInternal() {
        CoreBase.Server.Research.Complete(QueueData.QueueKey);
    }

    public override void HelpProcess() {
        // Returning when a request already exists keeps the same queue key from being sent twice.
        if (!IsHelpAvailable) {
            return;
        }
        CoreBase.Server.Alliance.RequestResearchHelp(QueueData.QueueKey);
    }

    public override void IconClick() {
        // A null item makes the click do nothing, and the base IconClick is never called here.
        if (_data != null) {
            PanelManager.OpenResearches(CoreBase.Game.User.CurrentCityId, _data.Research.Type);
        }
    }

    public override bool IsHelpAvailable {
        get { return !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.Research, QueueData.QueueKey); }
    }
}
