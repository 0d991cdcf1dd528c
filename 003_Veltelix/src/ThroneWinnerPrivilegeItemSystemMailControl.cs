/*
 * Single line of a throne winner privilege, holding the text given at construction.
 */
using EZData;

public class ThroneWinnerPrivilegeItemSystemMailControl : SystemCommonBlock {
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public ThroneWinnerPrivilegeItemSystemMailControl(string text) : base("ThroneWinner/ThroneWinnerPrivilegeItemSystemMailControl") {
        Text = text;
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }

    public string Text {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }
}
