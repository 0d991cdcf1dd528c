/*
 * Shows how many souls were gained in a defence summary, taking the value of the first present in
 * the list.
 */
using System.Collections.Generic;
using EZData;

public class DefenceSummaryMailSoulsGain : DefenceSummaryBlock
{
    private readonly List<Data.PresentData> _presents;
    private readonly EZData.Property<string> _privateSoulsCountProperty = new EZData.Property<string>();

    public DefenceSummaryMailSoulsGain(List<Data.PresentData> presents) : base("DefenceSummaryMailSoulsGain", false)
    {
        _presents = presents;
    }

    public EZData.Property<string> SoulsCountProperty { get { return _privateSoulsCountProperty; } }
    public string SoulsCount { get { return SoulsCountProperty.GetValue(); } set { SoulsCountProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        base.CreateControls();

        // With an empty list the block hides itself and leaves SoulsCount unset; otherwise only
        // the first present is read and any others are ignored.
        if (_presents.Count == 0) { Visible = false; return; }

        SoulsCount = Helper.FormatNumberWithSeparator(_presents[0].Value);
    }
}
