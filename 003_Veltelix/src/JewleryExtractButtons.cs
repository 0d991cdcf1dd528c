/*
 * Two-button block for removing a stone from armor. UpdateState only sets the mode and the button
 * label. The red button copies the hero flag, stone, slot, class and armor from this control's
 * data into a new PanelData and adds the stone's provider. It then closes this dialog and opens
 * the extraction purchase panel with that data.
 */
using System;

using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

[Serializable]
public class JewleryExtractButtons : DynamicControl
{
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

    #endregion Properties

    #region ClassMethods

    public JewleryExtractButtons()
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
        OneButtonMode = false;

        RedButtonLabel = Language.Jewellery_Dialog.BtnRemove;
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
        // All values are read from this control's data before PanelManager.Back closes the dialog.
        bool heroArmor = GetData<bool>("heroArmor");
        int stoneSlot = GetData<int>("stoneSlot");
        DictionaryInfo.Stone stone = GetData<DictionaryInfo.Stone>("stone");
        MaterialClassType classType = GetData<MaterialClassType>("class");

        PanelData panelData = new PanelData();
        panelData.ArmorData = Data.ArmorData;
        panelData.Set("heroArmor", heroArmor);
        panelData.Set("stone", stone);
        panelData.Set("stoneSlot", stoneSlot);
        panelData.Set("class", classType);
        // The provider is resolved from the stone here, so the next panel receives it directly
        // under "stoneProvider".
        panelData.Set("stoneProvider", StoneProvider.GetProviderByStone(stone));

        SoundManager.Instance.PlaySoundByName("click_base");

        PanelManager.Back();

        // Opened only after this dialog has been popped.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BuyJewerlyExtractionItemPanel>(), panelData);
    }

    #endregion HandlerMethods
}
