/*
 * Info state panel for the combination screen. It shows the stone provider's upgrade hint text,
 * which the constructor reads once from the "stoneProvider" entry of the panel data and exposes
 * through a bindable string property.
 */
using EZData;

public class CombineInfoBlock : DynamicControl
{
    private readonly Property<string> _privateInfoTextProperty = new Property<string>();

    public CombineInfoBlock(PanelData data) : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/CombineInfo")
    {
        InfoText = data.Get<StoneProvider>("stoneProvider").TextProvider.CombineStoneForUpgradeClass;
    }

    public Property<string> InfoTextProperty
    {
        get { return _privateInfoTextProperty; }
    }

    public string InfoText
    {
        get { return InfoTextProperty.GetValue(); }
        set { InfoTextProperty.SetValue(value); }
    }
}
