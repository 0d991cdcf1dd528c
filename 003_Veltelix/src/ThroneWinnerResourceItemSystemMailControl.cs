/*
 * Row for a gold or resource present in a throne winner mail. The constructor maps the PresentData
 * to an icon name, a label and a formatted value.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;

using Data;

using EZData;

using Braredex.Vikings.Server.API.Dictionary;

public class ThroneWinnerResourceItemSystemMailControl : SystemCommonBlock {
    /// <summary>
    /// The icon is held as a name string, not a loaded texture.
    /// </summary>
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateValueProperty = new Property<string>();

    public ThroneWinnerResourceItemSystemMailControl(PresentData presentData) : base("ThroneWinner/ThroneWinnerResourceItemSystemMailControl") {
        // Only Gold and Resource set Icon and Text. Any other type leaves both at whatever the
        // properties hold by default.
        switch(presentData.Type) {
            case PresentType.Gold:
                Icon = "icon_80_gold";
                Text = Language.Common.Gold;
                break;
            case PresentType.Resource:
                Icon = ResourcesHelper.GetIcon(presentData.Resource);
                Text = ResourcesHelper.GetTitleText(presentData.Resource);
                break;
        }

        // The value is formatted for every present type, including those that set no icon or
        // label.
        Value = ValueInfo.SimplePositiveWithSign.ToString(presentData.Value, false);
    }

    public Property<string>             IconProperty    { get { return _privateIconProperty; } }

    public string Icon {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public Property<string>             TextProperty    { get { return _privateTextProperty; } }

    public string Text {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string>             ValueProperty   { get { return _privateValueProperty; } }

    public string Value {
        get { return ValueProperty.GetValue(); }
        set { ValueProperty.SetValue(value); }
    }
}
