/*
 * Shows a captioned details panel for one armor piece, with its content block and storehouse
 * buttons, and warns when that armor is worn by a busy human. It follows the chosen human
 * provider's Changed event from CreateControls until Clean, and drops the warning once the human
 * is no longer busy.
 */
using Data;
using DictionaryInfo;

public class ArmorDetailsPanel : CaptionPanel
{
    private ArmorDetailsContent _content;

    public ArmorDetailsPanel() {}
    
    public HumanDataProvider HumanProvider { get; protected set; }

    protected override void CreateControls()
	{
		base.CreateControls();
        Armor armor = CoreBase.Game.Dictionary.Armors[Data.ArmorData.Id];
        HumanProvider = HumanDataProvider.GetSuitableForArmorData(armor, Data.ArmorData, Data.HumanProvider);

        IsFlexibleHeight = IsFlexibleWidth = true;
		Caption = Language.Armors.Armors_Name[Data.ArmorData.Id];
        // Becomes true when the armor's unique id matches any armor the human has equipped.
        bool dressed = false;
        foreach (var armorData in HumanProvider.EquipArmors.List) {
            if (armorData.UniqueId == Data.ArmorData.UniqueId) {
                dressed = true;
            }
        }
        DontCleanPanel = true;
        this.AddChild(_content = IoCSetup.Resolve<ArmorDetailsContent>());
        this.AddChild (IoCSetup.Resolve<StorehouseArmorButtonsBlock>());
		if (HumanProvider.IsBusy && dressed) {
            _content.AddWarning();
		}
		HumanProvider.Changed += HumanChangedHandler;
    }

	public override void Clean()
	{
		base.Clean();
		HumanProvider.Changed -= HumanChangedHandler;
	}

	private void HumanChangedHandler()
	{
		if (!HumanProvider.IsBusy) {
			_content.RemoveWarning();
		}
		Update();
	}
}
