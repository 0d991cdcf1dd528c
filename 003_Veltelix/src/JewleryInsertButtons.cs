/*
 * Two-button block for inserting a stone into armor. UpdateState enables the Insert button unless
 * the stone's class is above the armor's class or the armor already holds a stone of the same
 * type. The red click sends the insert request through the StoneProvider from panel data and
 * ignores further clicks. It then waits for the server plugin's Waiting event, which closes two
 * panels and re-arms the button.
 */
using System;

using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

[Serializable]
public class JewleryInsertButtons : DynamicControl
{
    #region Fields

    /// <summary>
    /// Blocks repeat clicks between sending the insert and the arrival of the Waiting event.
    /// </summary>
    private bool _redClicked;

    #endregion Fields

    #region Properties

    private readonly Property<bool> _privateOneButtonModeProperty = new Property<bool>();
    public Property<bool> OneButtonModeProperty
    {
        get { return _privateOneButtonModeProperty; }
    }

    public bool OneButtonMode
    {
        get { return OneButtonModeProperty.GetValue(); }
        set { OneButtonModeProperty.SetValue(value); }
    }

    private readonly Property<string> _privateRedButtonLabelProperty = new Property<string>();
    public Property<string> RedButtonLabelProperty
    {
        get { return _privateRedButtonLabelProperty; }
    }

    public string RedButtonLabel
    {
        get { return RedButtonLabelProperty.GetValue(); }
        set { RedButtonLabelProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateRedButtonEnabledProperty = new Property<bool>();
    public Property<bool> RedButtonEnabledProperty
    {
        get { return _privateRedButtonEnabledProperty; }
    }

    public bool RedButtonEnabled
    {
        get { return RedButtonEnabledProperty.GetValue(); }
        set { RedButtonEnabledProperty.SetValue(value); }
    }

    #endregion Properties

    #region ClassMethods

    public JewleryInsertButtons()
        : base("BuildingsPanel/Jewelry/JewelInfo/JewelryStoneDetailsButtonsBlock")
    {
    }

    #endregion ClassMethods

    #region Methods

    protected override void CreateControls()
    {
        base.CreateControls();

        UpdateState();
    }

    private void UpdateState()
    {
        // Looked up first so that both disabling branches can also turn off the actual UIButton; a
        // missing button is tolerated.
        UIButton btn = FindAndGetComponent<UIButton>("TwoButtons/RedButton/Enabled");

        OneButtonMode = false;

        RedButtonLabel = Language.Jewellery_Dialog.BtnInsert;
        // Enabled by default; the checks below can only turn it off.
        RedButtonEnabled = true;

        Data.ArmorData armorData = this.Data.ArmorData;

        MaterialClassType classType = GetData<MaterialClassType>("class");
        DictionaryInfo.Stone stone = GetData<DictionaryInfo.Stone>("stone");

        // Enum order decides. For example, a Legendary stone is refused on armor of a lower class.
        if (classType > armorData.ClassType)
        {
            RedButtonEnabled = false;
            if (btn)
            {
                btn.isEnabled = false;
            }
            return;
        }

        // Any stone of the same type already in this armor blocks the insert, whatever slot it is
        // in.
        foreach (Data.ArmorStoneData stoneData in StoneProvider.GetProviderByStone(stone).GetArmorStonesData(armorData))
        {
            if (stoneData.Type == stone.Type)
            {
                RedButtonEnabled = false;
                if (btn)
                {
                    btn.isEnabled = false;
                }
                return;
            }
        }
    }

    #endregion Methods

    #region HandlerMethods

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");

        PanelManager.Back();
    }

    public void RedBtnClick()
    {
        if (_redClicked)
        {
            return;
        }
        _redClicked = true;

        Data.ArmorData armor = Data.ArmorData;
        bool isHero = GetData<bool>("heroArmor");
        int stoneSlot = GetData<int>("stoneSlot");
        MaterialClassType classType = GetData<MaterialClassType>("classType");
        int type = GetData<int>("stoneType");

        StoneProvider stoneProvider = GetData<StoneProvider>("stoneProvider");
        // The request targets the city the user currently has selected.
        stoneProvider.InsertStone(CoreBase.Game.User.CurrentCityId, armor, stoneSlot, classType, type);

        // The handler is attached after the request is sent, and the click stays locked until
        // Waiting fires.
        Server.BasePlugin.Waiting += OnWaiting;
    }

    private void OnWaiting(string reason, CommandWaitingType type, int sec)
    {
        // Unsubscribes first so the handler runs only once per click.
        Server.BasePlugin.Waiting -= OnWaiting;

        // Two Back calls close this dialog and the panel beneath it.
        PanelManager.Back();
        PanelManager.Back();

        _redClicked = false;
    }

    #endregion HandlerMethods
}
