/*
 * A UI block in the command center marches panel that shows a hint text and a button. Clicking the
 * button looks up a watchtower in the player's current city and opens its building panel, or shows
 * an alert if there is none. Description and ButtonText read and write through EZData properties,
 * so bound views pick up changes.
 */
using System;
using System.Collections.Generic;
using EZData;

public class GoToBuildingBlock : DynamicControl
{
    private static Action _action;

    /// <summary>
    /// Each readonly backing field keeps the same Property instance, so bindings made against it
    /// stay valid when the value changes.
    /// </summary>
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    private readonly Property<string> _privateButtonTextProperty = new Property<string>();

    public GoToBuildingBlock()
        : base("BuildingsPanel/CommandCenter/Marches/GoToBuilding")
    {
    }

    public Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }

    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value);
        }
    }

    public Property<string> ButtonTextProperty
    {
        get
        {
            return _privateButtonTextProperty;
        }
    }

    public string ButtonText
    {
        get
        {
            return ButtonTextProperty.GetValue();
        }
        set
        {
            ButtonTextProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Description = Language.CommandCenter_MarchMoreDetailed_Screen.ToGetMoreInformationAboutEnemyGoToWatchtowerAndUpgradeIt;
        ButtonText = Language.Common.GoTo;
    }

    public void GoToClick()
    {
        List<Data.BuildingData> list = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Watchtower, CoreBase.Game.User.CurrentCityId);
        // An empty list means no watchtower is built in the current city, so the method stops here
        // before indexing list[0].
        if (list.Count == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, "Здание не построено.Х", PanelManager.Back,
                Language.Common.Back, null, null, false);

            return;
        }
        // If the city has more than one watchtower, only the first one returned is opened.
        Data.BuildingData watchtower = list[0];
        PanelManager.OpenBuildingPanel(watchtower, -1, 0, -1f, -1);
    }

    private void UpdateData()
    {
    }
}
