/*
 * Confirmation content for destroying an armor item. CreateControls looks up the armor's
 * dictionary entry, picks a HumanDataProvider suited to it and shows the supplied text. YesClick
 * closes two panels and then sends the destroy request. NoClick closes one panel with the close
 * sound.
 */
using EZData;

public class DisassembleitemControl : DynamicControl
{
    private Data.ArmorData _armorData;
    readonly string _text;
    private bool _equiped;

    public DisassembleitemControl(Data.ArmorData data, string text, bool isEquiped)
        : base("DissasembleItemContent")
    {
        _armorData = data;
        _text = text;
        _equiped = isEquiped;
    }
    
    public Property<string> TextProperty {get {return _privateTextProperty;}}
    private readonly Property<string> _privateTextProperty = new Property<string>();
    public string InformationText
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }
    
    public HumanDataProvider HumanProvider { get; protected set; }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        DictionaryInfo.Armor armor = CoreBase.Game.Dictionary.Armors[_armorData.Id];
        HumanProvider = HumanDataProvider.GetSuitableForArmorData(armor, _armorData, Data.HumanProvider);

        //Text
        InformationText = _text;

    }

    public void YesClick()
    {
        // Pops this dialog and the panel beneath it before the request is sent.
        PanelManager.Back();
        PanelManager.Back();
        SoundManager.Instance.PlaySoundByName("thing_destroyed", false, string.Empty);
        // Equipped armor is destroyed through the provider by its SlotId. Unequipped armor goes
        // straight to the craft server by its Key.
        if (_equiped)
                HumanProvider.DestroyArmor(CoreBase.Game.User.CurrentCityId, _armorData.SlotId);
        else
            CoreBase.Server.Craft.DestroyArmor(CoreBase.Game.User.CurrentCityId,_armorData.Key);
    }

    public void NoClick()
    {
        SoundManager.Instance
          .PlaySoundByName("window_close", false, string.Empty);
        PanelManager.Back();
    }
}
