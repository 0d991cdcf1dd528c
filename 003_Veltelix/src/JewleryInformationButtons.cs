/*
 * Close-only button block for stone information. The constructor switches the shared button prefab
 * to one-button mode, and CloseClick plays the close sound and pops the panel.
 */
using System;

using EZData;

[Serializable]
public class JewleryInformationButtons : DynamicControl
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

    #endregion Properties

    #region ClassMethods

    public JewleryInformationButtons()
        : base("BuildingsPanel/Jewelry/JewelInfo/JewelryStoneDetailsButtonsBlock")
    {
        // Set in the constructor, unlike the other button blocks, which set the mode in
        // UpdateState.
        OneButtonMode = true;
    }

    #endregion ClassMethods

    #region HandlerMethods

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");

        PanelManager.Back();
    }

    #endregion HandlerMethods
}
