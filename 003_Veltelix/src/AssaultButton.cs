/*
 * Shows a world-view button with the number of assaults the user has joined. Init hooks
 * UpdateStateHandler to game start, view switches and assault count updates. The handler hides the
 * button when there is no assault data and otherwise shows it only in the world view with a
 * positive count. Click first requires a built military block in the current city and shows a
 * closable alert if there is none. It then opens the detail panel for a single assault, or the
 * info panel otherwise. The hide and show positions both sit at x -240.
 */
using EZData;
using UnityEngine;

public class AssaultButton : OutdoorMapControl
{
    private readonly Property<int> _privateCountProperty = new Property<int>();

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public Property<int> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public int Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public void Click()
    {
        // Clicks are ignored, with no sound, until the user and assault data exist.
        if (CoreBase.Game.User == null || CoreBase.Game.User.AssaultCount == null) return;
        SoundManager.Instance.PlaySoundByName("click_base");
        var militaryBlock = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock, CoreBase.Game.User.CurrentCityId);
        // A military block record without a current level building counts as not built.
        if (militaryBlock == null || militaryBlock.CurrentLevelBuilding == null)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ForCreateOnslaughtOrJoinNeedWarBloc,
                () =>
                {
                    SoundManager.Instance.PlaySoundByName("window_close", false);
                    PanelManager.Back();
                }, Language.Common.Close);
            return;
        }
        
        // Exactly one joined assault opens its details; any other count opens the general assault
        // info.
        if (Count == 1)
        {
            PanelManager.OpenAssaultDetailPanel();
        }
        else
        {
            PanelManager.OpenAssaultInfo();
        }
    }

    public void ClickStart()
    {
        ClickEffectEnable = true;
    }

    public void ClickEnd()
    {
        ClickEffectEnable = false;
    }

    public override void Init()
    {
        base.Init();
        CoreBase.Game.GameStarted += UpdateStateHandler;
        ViewSwitcher.Instance.Changed += UpdateStateHandler;
        CoreBase.Game.AssaultManager.AssaultCountUpdate += UpdateStateHandler;
    }

    private void UpdateStateHandler()
    {
        // Unlike a plain return, this also hides a button left visible from an earlier state.
        if (CoreBase.Game.User == null || CoreBase.Game.User.AssaultCount == null)
        {
            Visible = false;
            return;
        }
        Count = CoreBase.Game.User.AssaultCount.JoinCount;
        Visible = (ViewSwitcher.Instance.CurrentViewType == GUILocationType.World) && Count > 0;
        Ngui.gui.Common.UpdateRightBottomButtons();
    }

    protected override Vector3 GetHidePosition()
    {
        // The hidden position is one bottom panel height below the shown one; for example, a
        // height of 100 gives y -100.
        return new Vector3(-240f, -PanelManager.Instance.BottomPanelHeight, 0);
    }

    protected override Vector3 GetShowPosition()
    {
        return new Vector3(-240f, 0, 0);
    }
}
