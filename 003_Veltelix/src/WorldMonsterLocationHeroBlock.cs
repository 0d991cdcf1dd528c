/*
 * Shows the energy of the dialog's city's hero as current over maximum, computed once when the
 * controls are created, and lets the player open the items that restore it.
 */
using EZData;

/// <summary>
/// The hero's energy against what an attack on the monster needs.
/// </summary>
public class WorldMonsterLocationHeroBlock : DialogControl
{
	private readonly Property<string> _privateEnergyProperty = new Property<string>();
	private readonly Property<bool> _privateNotEnoughEnergyProperty = new Property<bool>();

	public WorldMonsterLocationHeroBlock() : base("World/Monsters/WorldMonsterLocationHeroBlock")
	{
	}

	public Property<string> EnergyProperty { get { return _privateEnergyProperty; } }
	public string Energy { get { return EnergyProperty.GetValue(); } set { EnergyProperty.SetValue(value); } }

	public Property<bool> NotEnoughEnergyProperty { get { return _privateNotEnoughEnergyProperty; } }
	public bool NotEnoughEnergy { get { return NotEnoughEnergyProperty.GetValue(); } set { NotEnoughEnergyProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var hero = CoreBase.Game.User.GetCity(Data.CityId).Hero;
		// The int cast drops the fraction, so 4.9 of 10 shows "4 / 10".
		Energy = string.Format("{0} / {1}", (int)hero.SpellPowerFloat, hero.SpellPowerMax);
		// Anything below one whole point counts as too little: 0.5 sets the flag while the label
		// reads 0, and 1.0 clears it.
		NotEnoughEnergy = hero.SpellPowerFloat < 1;
	}

	public void AddEnergyClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowHeroSpellPowerItems();
	}
}
