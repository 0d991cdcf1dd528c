/*
 * Two-button block for fusing a stone. The red Fuse button is enabled only when all of these hold:
 * the player owns at least four stones of the selected class, the building level and research
 * allow the next class, the craft queue is empty, and the class is not Legendary. The stone and
 * its StoneProvider are read lazily from panel data and cached until Clean. Clicking Fuse closes
 * the dialog, switches the active building panel to the provider's combine tab and preselects the
 * stone there.
 */
using System;

using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

[Serializable]
public class JewleryCombineButtons : DynamicControl
{
    #region Properties

    private DictionaryInfo.Stone _stone;
    protected DictionaryInfo.Stone Stone
    {
        // Lazy cache of the "stone" data entry. Clean resets it so that a reused control reads
        // fresh data.
        get { return _stone ?? (_stone = GetData<DictionaryInfo.Stone>("stone")); }
    }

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

    private StoneProvider _stoneProvider;
    private StoneProvider StoneProvider
    {
        // The global:: prefix is needed because this property is itself named StoneProvider and
        // would otherwise shadow the type.
        get { return _stoneProvider ?? (_stoneProvider = global::StoneProvider.GetProviderByStone(Stone)); }
    }

    #endregion Properties

    #region ClassMethods

    public JewleryCombineButtons()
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

    public override void Clean()
    {
        _stone = null;
        _stoneProvider = null;

        base.Clean();
    }

    private void UpdateState()
    {
        SetButtonMode();

        RedButtonLabel = Language.Common.btnFuse;

        Data.BuildingData building = DataHelper.GetBuildingByType(StoneProvider.BuildingType);

        MaterialClassType currentClass = GetData<MaterialClassType>("class");
        Data.StoneData stoneData = StoneProvider.GetStoneData(Stone.Type);

        bool canUpgrade = stoneData != null && stoneData.Classes.ContainsKey(currentClass) && stoneData.Classes[currentClass] >= 4;

        // currentClass + 1 is the next class in enum order. For example, if the next class needs
        // building level 12 and the building is level 10, fusing is blocked even with enough
        // stones.
        if (StoneProvider.BuildingLevelByClassType(currentClass + 1) > building.Level)
        {
            canUpgrade = false;
        }

        ResearchType researchType = StoneProvider.ResearchTypeByClassType(currentClass + 1);
        // A research type of None means no research is required for the next class.
        if (researchType != ResearchType.None && DataHelper.GetUserResearchLevel(researchType) == 0)
        {
            canUpgrade = false;
        }

        // Any entry in the craft queue blocks a new fusion.
        if (StoneProvider.GetStonesCraftQueueData().Count > 0)
        {
            canUpgrade = false;
        }

        if (currentClass == MaterialClassType.Legendary)
        {
            canUpgrade = false;
        }

        // The enabled state is set both on the bound property and directly on the UIButton, when
        // that button exists.
        RedButtonEnabled = canUpgrade;

        UIButton btn = FindAndGetComponent<UIButton>("TwoButtons/RedButton/Enabled");
        if (btn)
        {
            btn.isEnabled = canUpgrade;
        }
    }

    protected virtual void SetButtonMode()
    {
        OneButtonMode = false;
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
        // Everything the tab callback needs is copied to locals before PanelManager.Back, so the
        // callback does not rely on this control's cached fields, which Clean nulls.
        DictionaryInfo.Stone stone = Stone;
        StoneProvider provider = StoneProvider;
        MaterialClassType classtype = GetData<MaterialClassType>("class");
        int count = GetData<int>("count");

        SoundManager.Instance.PlaySoundByName("click_base");

        PanelManager.Back();

        // After Back, the active panel must be a BuildingPanel; otherwise the click only closes
        // the dialog.
        BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;
        if (buildingPanel == null) return;

        // The callback looks up the combine tab by the same index and, if it is a
        // JewelryCombintionContent, preselects the stone with the class and count from this
        // dialog's data.
        buildingPanel.SetTab(provider.CombineTabIndex, () =>
        {
            JewelryCombintionContent content = buildingPanel.GetTabByIndex(provider.CombineTabIndex) as JewelryCombintionContent;
            if (content != null)
            {
                content.SelectStone(stone, classtype, count);
            }
        });
    }

    #endregion HandlerMethods
}
