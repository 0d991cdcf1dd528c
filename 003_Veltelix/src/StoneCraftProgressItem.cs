/// <summary>
/// Progress entry for a stone craft job whose label, icon, speedup and completion all come from the
/// supplied StoneProvider. It turns on the base free acceleration check and reports the crafted
/// count as FreeTimeMultiplier, or the base value when Data is null. Free completion asks the
/// provider to complete the job by key in the current city. The paid speedup uses the base class's
/// timer key.
/// </summary>
public class StoneCraftProgressItem : ProgressItem {
    private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();

    public StoneCraftProgressItem(Data.StoneCraftData data, StoneProvider provider) : base(data) {
        this.Data = data;
        this.Provider = provider;
        _checkFreeAcceleration = true;
        ActionName = Provider.TextProvider.CombineStoneLabel;
        Icon = provider.CraftProgressIcon;
    }

    public EZData.Property<string> IconProperty {
        get { return _privateIconProperty; }
    }

    public string Icon {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public Data.StoneCraftData Data {
        get; private set;
    }

    public StoneProvider Provider {
        get; private set;
    }

    protected override int FreeTimeMultiplier {
        get { return Data != null ? this.Data.Count : base.FreeTimeMultiplier; }
    }

    public override void Accelerate() {
        PanelManager.StoneCraftSpeedup(CoreBase.Game.User.CurrentCityId, TimerData.TimerKey, Provider);
    }

    protected override void FreeAccelerateInternal() {
        Provider.CompleteStoneCraft(CoreBase.Game.User.CurrentCityId, Data.Key);
    }

    public override void IconClick() {
        if (Data != null) {
            PanelManager.OpenStoneCraft(Provider);
        }
    }
}
