using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// The hero tab of the palace: the hero's name, level, experience and energy, the six armor slots,
/// the ways to the skills, characteristics, appearance, name and the experience and energy
/// items, and the slots of the hero's sets.
/// </summary>
public class HeroContent : BuildingContentControl
{
	/// <summary>
	/// The slots in the order of the slot buttons: helmet, armor, boots, weapon, two decorations.
	/// </summary>
	private static readonly ProtectionType[] SlotTypes = { ProtectionType.Head, ProtectionType.Armor, ProtectionType.Boots, ProtectionType.Weapon, ProtectionType.Accessories, ProtectionType.Accessories };

	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateLevelProperty = new Property<string>();
	private readonly Property<string> _privateXpProperty = new Property<string>();
	private readonly Property<string> _privateEnergyProperty = new Property<string>();

	public HeroContent()
		: base("EmptyControlWithBackground")
	{
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> LevelProperty { get { return _privateLevelProperty; } }
	public string Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }

	public Property<string> XpProperty { get { return _privateXpProperty; } }
	public string Xp { get { return XpProperty.GetValue(); } set { XpProperty.SetValue(value); } }

	public Property<string> EnergyProperty { get { return _privateEnergyProperty; } }
	public string Energy { get { return EnergyProperty.GetValue(); } set { EnergyProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		UserHeroDataProvider.Instance.Changed += Refresh;
		UserHeroDataProvider.Instance.XpChanged += Refresh;
		UserHeroDataProvider.Instance.SpellPowerChanged += Refresh;
		Refresh();
		// A slot for each set of the dictionary, to save the hero's set in or unblock.
		foreach (DictionaryInfo.HeroSet set in CoreBase.Game.Dictionary.HeroSets.Values)
			AddChild(IoCSetup.Resolve<HeroCreateUnblockSetBlock>(set));
	}

	public override void Clean()
	{
		UserHeroDataProvider.Instance.Changed -= Refresh;
		UserHeroDataProvider.Instance.XpChanged -= Refresh;
		UserHeroDataProvider.Instance.SpellPowerChanged -= Refresh;
		base.Clean();
	}

	private void Refresh()
	{
		HumanDataProvider hero = UserHeroDataProvider.Instance;
		if (hero.HumanData == null)
			return;
		Name = hero.Name;
		Level = hero.Level.ToString();
		Xp = hero.IsMaxLevel ? Language.Common.Maximum : string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(hero.Xp), Helper.FormatNumberWithSeparator(hero.MaxXp));
		Energy = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(hero.SpellPower), Helper.FormatNumberWithSeparator(hero.SpellPowerMax));
	}

	public void SkillsClick()
	{
		PanelManager.ShowHeroSkillsCategoryPanel(Data.CityId);
	}

	public void CharacteristicsClick()
	{
		PanelManager.ShowHeroCharacteristics(Data.CityId);
	}

	public void AppearanceClick()
	{
		PanelManager.ShowHeroChangeView(Data.CityId);
	}

	public void RenameClick()
	{
		PanelManager.ShowHeroChangeName(Data.CityId);
	}

	public void XpItemsClick()
	{
		PanelManager.ShowHeroXpItems();
	}

	public void EnergyItemsClick()
	{
		PanelManager.ShowHeroSpellPowerItems();
	}

	/// <summary>
	/// Slot 1 to 6, as the slot buttons pass it.
	/// </summary>
	public void SlotClick(object slot)
	{
		int slotId = System.Convert.ToInt32(slot);
		if (slotId >= 1 && slotId <= SlotTypes.Length)
			PanelManager.ShowHeroInventory(Data.CityId, SlotTypes[slotId - 1], slotId);
	}
}
