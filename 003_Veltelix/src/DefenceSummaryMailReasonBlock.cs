/*
 * Shows why a defence summary mail was sent by copying the location type and the reason from
 * Mail.DefenceSummary into bound properties when the control is built.
 */
using System;
using EZData;

using Reason = Braredex.Vikings.Server.API.DefenceSummaryMailReason;

public class DefenceSummaryMailReasonBlock : DefenceSummaryBlock
{
    /// <summary>
    /// Both values are stored as ints, and the typed accessors cast each way, so bindings see the
    /// numeric enum values.
    /// </summary>
    private readonly EZData.Property<int> _privateLocationTypeProperty = new EZData.Property<int>();
    private readonly EZData.Property<int> _privateReasonProperty = new EZData.Property<int>();

    public DefenceSummaryMailReasonBlock() : base("DefenceSummaryMailReasonBlock", false) { }

    public EZData.Property<int> LocationTypeProperty { get { return _privateLocationTypeProperty; } }
    public Braredex.Vikings.Server.API.Dictionary.LocationType LocationType { get { return (Braredex.Vikings.Server.API.Dictionary.LocationType)LocationTypeProperty.GetValue(); } set { LocationTypeProperty.SetValue((int)value); } }
    public EZData.Property<int> ReasonProperty { get { return _privateReasonProperty; } }
    public Reason Reason { get { return (Reason)ReasonProperty.GetValue(); } set { ReasonProperty.SetValue((int)value); } }

    protected override void CreateControls()
    {
        base.CreateControls();

        LocationType = Mail.DefenceSummary.User.Location.Type;
        Reason = Mail.DefenceSummary.Reason;
    }
}
