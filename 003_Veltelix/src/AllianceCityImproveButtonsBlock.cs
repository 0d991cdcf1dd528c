/*
 * Bottom strip shared by the alliance city improve panels. It holds bindable properties for the
 * button label, the base and reduced times, the time caption and the alert text, which the owning
 * block fills in. Improve clicks are forwarded through OnImproveClick. The strip tracks whether
 * the user is chief or vice chief, both on creation and on each alliance change, and asks the
 * parent panel to update when that changes. One hint control created in CreateControls serves two
 * hint targets; clicking either shows the base time with the current competition bonus for the
 * constructor's bonus type.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;


public class AllianceCityImproveButtonsBlock : DynamicControl
{
    /// <summary>
    /// Bonus type queried by TimeBonusClick; fixed for the lifetime of the block.
    /// </summary>
    private readonly BonusType _bonus;

    private readonly Property<string> _privateImproveButtonTextProperty =
        new Property<string>();

    private readonly Property<string> _privateImproveTimeBonusProperty =
        new Property<string>();

    private readonly Property<bool> _privateHasPermissionsProperty =
        new Property<bool>();

    private readonly Property<string> _privateAlertTextProperty =
        new Property<string>();

    private readonly Property<string> _privateImproveBaseTimeProperty =
        new Property<string>();

    private readonly Property<string> _privateImproveTimeProperty =
        new Property<string>();

    private readonly Property<string> _privateImproveTimeDescriptionProperty =
        new Property<string>();

    /// <summary>
    /// Both hint contexts start disabled; TimeBonusEnabled switches them together.
    /// </summary>
    private readonly Property<HintTargetContext> _privateTimeBonusProperty =
        new Property<HintTargetContext>(new HintTargetContext(false));

    private readonly Property<HintTargetContext> _privateTimeBonusWithoutPermissionsProperty =
        new Property<HintTargetContext>(new HintTargetContext(false));

    /// <summary>
    /// Exists only after CreateControls; UpdateTimeBonus and TimeBonusClick depend on it.
    /// </summary>
    private HintControl _hint;

    public AllianceCityImproveButtonsBlock(BonusType bonus) : base("BuildingsPanel/AllianceCity/Improve/AllianceCityImproveButtonsBlock")
    {
        _bonus = bonus;
    }

    public event EmptyHandler OnImproveClick;

    public Property<string> ImproveButtonTextProperty
    {
        get { return _privateImproveButtonTextProperty; }
    }

    public string ImproveButtonText
    {
        get { return ImproveButtonTextProperty.GetValue(); }
        set { ImproveButtonTextProperty.SetValue(value); }
    }

    public Property<string> ImproveTimeBonusProperty
    {
        get { return _privateImproveTimeBonusProperty; }
    }

    public string ImproveTimeBonus
    {
        get { return ImproveTimeBonusProperty.GetValue(); }
        set { ImproveTimeBonusProperty.SetValue(value); }
    }

    public Property<bool> HasPermissionsProperty
    {
        get { return _privateHasPermissionsProperty; }
    }

    public bool HasPermissions
    {
        get { return HasPermissionsProperty.GetValue(); }
        set { HasPermissionsProperty.SetValue(value); }
    }

    public Property<string> AlertTextProperty
    {
        get { return _privateAlertTextProperty; }
    }

    public string AlertText
    {
        get { return AlertTextProperty.GetValue(); }
        set { AlertTextProperty.SetValue(value); }
    }

    public Property<string> ImproveBaseTimeProperty
    {
        get { return _privateImproveBaseTimeProperty; }
    }

    public string ImproveBaseTime
    {
        get { return ImproveBaseTimeProperty.GetValue(); }
        set { ImproveBaseTimeProperty.SetValue(value); }
    }

    public Property<string> ImproveTimeProperty
    {
        get { return _privateImproveTimeProperty; }
    }

    public string ImproveTime
    {
        get { return ImproveTimeProperty.GetValue(); }
        set { ImproveTimeProperty.SetValue(value); }
    }

    public Property<string> ImproveTimeDescriptionProperty
    {
        get { return _privateImproveTimeDescriptionProperty; }
    }

    public string ImproveTimeDescription
    {
        get { return ImproveTimeDescriptionProperty.GetValue(); }
        set { ImproveTimeDescriptionProperty.SetValue(value); }
    }

    public Property<HintTargetContext> TimeBonusProperty
    {
        get { return _privateTimeBonusProperty; }
    }

    public HintTargetContext TimeBonus
    {
        get { return TimeBonusProperty.GetValue(); }
    }

    public Property<HintTargetContext> TimeBonusWithoutPermissionsProperty
    {
        get { return _privateTimeBonusWithoutPermissionsProperty; }
    }

    public HintTargetContext TimeBonusWithoutPermissions
    {
        get { return TimeBonusWithoutPermissionsProperty.GetValue(); }
    }

    public void ImproveClick()
    {
        // With no subscriber a click does nothing.
        if (OnImproveClick != null)
        {
            OnImproveClick();
        }
    }

    /// <summary>
    /// The getter reads only TimeBonus, relying on the setter always keeping both contexts equal.
    /// </summary>
    public bool TimeBonusEnabled
    {
        get { return TimeBonus.Enabled; }
        set { TimeBonus.Enabled = TimeBonusWithoutPermissions.Enabled = value; }
    }

    public override Point PreferableSize
    {
        get
        {
            // Passes HasPermissions to the size controller before the base computes the size, so
            // the layout depends on permissions. This is why a permission change triggers a parent
            // update.
            if (_preferableSizeController != null)
            {
                _preferableSizeController.SetParameter("HasPermissions", HasPermissions);
            }
            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Requires Parent to be set when the controls are created, since the hint attaches to the
        // parent's GameObject.
        _hint = new HintControl(Parent.Instance.gameObject, 1000);

        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;

        UpdatePermissions();
        UpdateTimeBonus();
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
    }

    private void AllianceChangedHandler(UpdateTypes updateTypes)
    {
        if (!IsCreated)
            return;

        UpdatePermissions();
        UpdateTimeBonus();
    }

    private void UpdatePermissions()
    {
        // The previous value is kept so the parent panel is re-laid out only when the permission
        // actually flips.
        bool tempHasPermissions = HasPermissions;

        HasPermissions = CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.ChiefAlliance ||
            CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.ViceChiefAlliance;

        if (tempHasPermissions != HasPermissions)
        {
            ParentPanel.Update();
        }
    }

    public void UpdateTimeBonus()
    {
        // The two contexts are registered with different final arguments but share the same hint
        // and click handler.
        TimeBonus.Register(_hint, this, TimeBonusClick, null, 5, 1);
        TimeBonusWithoutPermissions.Register(_hint, this, TimeBonusClick, null, 5, 2);
    }

    public void TimeBonusClick()
    {
        // The bonus is looked up at click time, so the hint shows the current value rather than
        // the one from the last layout.
        int bonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(_bonus);
        var temp = new PanelData();
        // Color-tagged text: the base time, then the bonus as a percentage.
        temp.Set("text", "[FFE49C]" + ImproveBaseTime + "[-][FEDF03] - " + Helper.FormatPercent(bonus.ToString()) + "[-]");
        _hint.SetData(temp);
    }
}
