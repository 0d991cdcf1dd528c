/*
 * Header for a unit type that shows either an info text or the current improvement cost tier,
 * along with an info button that opens the ratio info dialog. CreateControls computes the state
 * once and subscribes to the improve manager's Changed and QueueChanged events. Each event
 * recomputes the state and updates the parent panel. Clean unsubscribes both events. The bool and
 * string members wrap EZData Property objects, so values set here reach whatever is bound to them.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;

public class GymTreeHeader : DynamicControl
{
    private UnitType _unitType;
    /// <summary>
    /// Each public value pair reads and writes one of these Property instances.
    /// </summary>
    private readonly Property<bool> _privateShowInfoBtnProperty = new Property<bool>();
    private readonly Property<bool> _privateShowRatioInfoProperty = new Property<bool>();
    private readonly Property<bool> _privateShowInfoTextProperty = new Property<bool>();
    private readonly Property<string> _privateRatioTextProperty = new Property<string>();

    public GymTreeHeader(UnitType unitType) : base("Gym/GymTreeHeader")
    {
        _unitType = unitType;
    }

    public Property<bool> ShowInfoBtnProperty
    {
        get { return _privateShowInfoBtnProperty; }
    }

    public bool ShowInfoBtn
    {
        get { return ShowInfoBtnProperty.GetValue(); }
        set { ShowInfoBtnProperty.SetValue(value); }
    }

    public Property<bool> ShowRatioInfoProperty
    {
        get { return _privateShowRatioInfoProperty; }
    }

    public bool ShowRatioInfo
    {
        get { return ShowRatioInfoProperty.GetValue(); }
        set { ShowRatioInfoProperty.SetValue(value); }
    }

    public Property<bool> ShowInfoTextProperty
    {
        get { return _privateShowInfoTextProperty; }
    }

    public bool ShowInfoText
    {
        get { return ShowInfoTextProperty.GetValue(); }
        set { ShowInfoTextProperty.SetValue(value); }
    }
    
    public Property<string> RatioTextProperty
    {
        get { return _privateRatioTextProperty; }
    }

    public string RatioText
    {
        get { return RatioTextProperty.GetValue(); }
        set { RatioTextProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UpdateRatio();
        CoreBase.Game.UnitsImproveManager.Changed += UnitImproveChanged;
        CoreBase.Game.UnitsImproveManager.QueueChanged += UnitImproveQueueChanged;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.UnitsImproveManager.Changed -= UnitImproveChanged;
        CoreBase.Game.UnitsImproveManager.QueueChanged -= UnitImproveQueueChanged;
    }

    protected void UpdateRatio()
    {
        // All flags are reset first, so exactly one of ShowInfoText or ShowRatioInfo ends up true.
        ShowRatioInfo = false;
        ShowInfoText = false;
        ShowInfoBtn = false;
        int currentLevel = 0;
        int maxLevel = 0;
        var improveGroup = CoreBase.Game.Dictionary.UnitImprovesByType[_unitType];
        if (improveGroup != null)
        {
            foreach (var improve in improveGroup)
            {
                maxLevel += improve.MaxLevel;
                currentLevel += DataHelper.GetUserUnitImproveLevel(improve);
            }
        }
        var ratio = DataHelper.GetUnitImproveRatioId(_unitType);
        // A ratio id of 1, with no recorded improves and nothing queued for this unit type, shows
        // the info text. Any other case inserts the tier name for that ratio id, wrapped in color
        // and bold tags, into the cost template.
        if (ratio == 1 && !CoreBase.Game.User.UnitsImprove.ContainsKey(_unitType) && !DataHelper.IsUnitImproveInQueue(_unitType))
        {
            ShowInfoText = true;
        }
        else
        {
            ShowRatioInfo = true;
            RatioText = string.Format(Language.ValkyriesCitadel_Dialog.CostImprovement, "\n[FFE49C][b]" + (string)Language.ValkyriesCitadel_Dialog.CostImprovement_Level[ratio] + "[-][-]");
        }
        // Set after the branch, so the info button shows after every recompute.
        ShowInfoBtn = true;
    }

    public void Click()
    {
        PanelManager.Instance.OpenPanel(typeof(GymImproveRatioInfoDialog), null, -1f);
    }

    private void UnitImproveChanged(UpdateTypes type, List<UnitType> list)
    {
        UpdateRatio();
        // Both events recompute the header and then refresh the parent panel.
        ParentPanel.Update();
    }

    private void UnitImproveQueueChanged(UpdateTypes type, List<string> list)
    {
        UpdateRatio();
        ParentPanel.Update();
    }
}
