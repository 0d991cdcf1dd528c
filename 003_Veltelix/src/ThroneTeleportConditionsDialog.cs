/*
 * Lists teleport conditions, each as a text paired with a flag from ThroneTeleportConditionsData.
 * CreateControls takes the initial conditions from the panel data and builds the view, then
 * subscribes to an optional solver whose change event swaps in new data and rebuilds everything
 * through UpdateView. Clean removes that subscription.
 */
using EZData;

public class ThroneTeleportConditionsDialog : CompactDialog
{
    private DialogCaptionControl _caption;
    private DynamicControl _bg;
    private ThroneTeleportConditionsData _conditionsData;
    private IThroneTeleportConditionsSolver _conditionsSolver;

    public ThroneTeleportConditionsDialog()
        : base(null)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        // The conditions must be present here, since CreateConditions dereferences them during the
        // first UpdateView.
        _conditionsData = Data.Get<ThroneTeleportConditionsData>("conditions");
        
        UpdateView();

        // The solver is optional; without it the view stays as first built.
        _conditionsSolver = Data.Get<IThroneTeleportConditionsSolver>("conditionsSolver");
        if (_conditionsSolver != null)
        {
            _conditionsSolver.OnConditionsChanged += ConditionsChangedHandler;
        }
    }

    public override void Clean()
    {
        base.Clean();

        if (_conditionsSolver != null)
        {
            _conditionsSolver.OnConditionsChanged -= ConditionsChangedHandler;
        }
    }

    protected virtual void ConditionsChangedHandler(ThroneTeleportConditionsData data)
    {
        _conditionsData = data;
        UpdateView();
    }

    protected virtual void UpdateView()
    {
        // The compact list and children are cleared first so each rebuild replaces, rather than
        // appends to, the previous content; Update is called once the new controls are in place.
        ClearCompactList();
        CleanChilds();
        
        _caption = new DialogCaptionControl(Language.EmperorKingdom.RelocationConditionsCaption, null, 570);
        AddCompactControl(AddChild(_caption));
        
        _bg = AddChild(IoCSetup.Resolve<WorldBackgroundControl>());
        
        AddTopSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneTeleportConditionsHeader>(Language.EmperorKingdom.RelocationConditionsCaption_IfYouDo)));
        AddBeforeConditionsSpacing();
        CreateConditions();
        AddBetweenConditionsSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneTeleportConditionsFooter>()));
        AddBottompSpacing();
        
        Update();
    }

    /// <summary>
    /// Spacing hooks are virtual and return the added control so subclasses can change or reuse
    /// each gap; they add to _bg and must run after it is created.
    /// </summary>
    protected virtual DynamicControl AddTopSpacing()
    {
        return AddCompactControl(_bg.AddChild(new VBorderSpacingControl(25)));
    }

    protected virtual DynamicControl AddBottompSpacing()
    {
        return AddCompactControl(_bg.AddChild(new VBorderSpacingControl(25)));
    }

    protected virtual DynamicControl AddBeforeConditionsSpacing()
    {
        return AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10)));
    }

    protected virtual DynamicControl AddBetweenConditionsSpacing()
    {
        return AddCompactControl(_bg.AddChild(new VBorderSpacingControl(11)));
    }

    protected virtual DynamicControl AddConditionsSpacing()
    {
        return AddCompactControl(_bg.AddChild(new VBorderSpacingControl(8)));
    }

    /// <summary>
    /// Four items are added in fixed order, each followed by an 8-unit spacing, so the last item is
    /// trailed by 8 and then the 11 from AddBetweenConditionsSpacing.
    /// </summary>
    protected virtual void CreateConditions()
    {
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneTeleportConditionItem>(
            Language.EmperorKingdom.RelocationConditionsCaption_IfYouDo_Task2,
            _conditionsData.WithAlly)));
        AddConditionsSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneTeleportConditionItem>(
            Language.EmperorKingdom.RelocationConditionsCaption_IfYouDo_Task1,
            _conditionsData.IsOldAccount)));
        AddConditionsSpacing();
        // The castle-level text is formatted with the MinCastleLevelTeleport constant from the
        // game dictionary, so its number follows the dictionary value.
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneTeleportConditionItem>(
            string.Format(Language.TeleportToOldKingdoms_Dialog.ConditionsResettlementCaption_Paragraph3, CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.MinCastleLevelTeleport)),
            _conditionsData.HasMinCastleLevel)));
        AddConditionsSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneTeleportConditionItem>(
            Language.EmperorKingdom.YouDontHaveTroopsGarrisonsClansmenActiveMarches,
            _conditionsData.CanMoveCity)));
        AddConditionsSpacing();
    }
}
