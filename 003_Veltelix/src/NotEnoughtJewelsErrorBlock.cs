/*
 * Error state shown when there are too few stones. The constructor takes the stone provider from
 * the panel data and shows its not-enough text. The get-jewel click opens an item problem dialog
 * with the provider's how-to-find info.
 */
using EZData;
using UnityEngine;

public class NotEnoughtJewelsErrorBlock : DynamicControl
{
    private StoneProvider _stoneProvider;
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public NotEnoughtJewelsErrorBlock(PanelData data) 
        : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/EnoughError")
    {
        // Read in the constructor, so the panel data must already hold a stoneProvider entry;
        // GetJewelClick later uses the kept provider.
        _stoneProvider = data.Get<StoneProvider>("stoneProvider");
        Text = _stoneProvider.TextProvider.NotEnoughStone;
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public void GetJewelClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
        var panelData = new PanelData();
        panelData.Set("info", _stoneProvider.TextProvider.GetHowFindInfo());
        // The dialog type is resolved through IoC, so a registered subclass can open in its place.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ItemProblemInfoDialog>(), panelData, -1f);
    }
}
