/*
 * Shows a notice whose text is built from a localized template and the contact address. LinkClick
 * opens a mail link to that address.
 */
using System.Collections.Generic;

using EZData;

using UnityEngine;

public class ThroneWinnerNoticeSystemMailControl : SystemCommonBlock {
    private const string Email = "support@mail.example";

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public ThroneWinnerNoticeSystemMailControl() : base("ThroneWinner/ThroneWinnerNoticeSystemMailControl") {
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }

    public string Text {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public void LinkClick(object param) {
        // Clicks whose parameter is null, not a string, or empty are ignored. Any other string
        // opens the same address.
        if(string.IsNullOrEmpty(param as string))
            return;

        // The dictionary of appended parameters is empty.
        Application.OpenURL(URLHelper.AppendParameters(string.Format("mailto:{0}", Email), new Dictionary<string,string>()));
    }

    protected override void CreateControls() {
        base.CreateControls();

        Text = string.Format(Language.EmperorKingdom.ContactWithCompanyPepresentative_Notice_Text2, Email);
    }
}
