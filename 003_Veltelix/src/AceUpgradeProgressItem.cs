
/// <summary>
/// Wraps an ace upgrade timer for the progress list. The base class counts it down from the passed
/// data each frame. This class sets the label, keeps the free boost off, and opens the ace speedup
/// or the ace panel when tapped.
/// </summary>
public class AceUpgradeProgressItem : ProgressItem
{
    public AceData QueueData { get; private set; }

    protected override bool Helpable { get { return false; } }

    public AceUpgradeProgressItem(AceData data)
        : base(data)
    {
        ActionName = Language.PantheonAes.EnhancingAes_CityMap;
        QueueData = data;
        _checkFreeAcceleration = false;
    }

    public override void Accelerate()
    {
        PanelManager.ShowAceUpgradeSpeedup(QueueData.QueueKey);
    }

    public override void IconClick()
    {
        if (QueueData != null)
            PanelManager.OpenAcePanel(CoreBase.Game.Dictionary.Aces[QueueData.Id], CoreBase.Game.User.CurrentCityId);
    }

    public override void HelpProcess()
    {
        if (!IsHelpAvailable)
            return;
    }
}
