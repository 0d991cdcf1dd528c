using EZData;

/// <summary>
/// A human's figures on the top panel: level, experience share and energy; OnUpdate fires after
/// each refresh, which the provider's changes start.
/// </summary>
public abstract class HumanUpPanelContext : Context
{
	private readonly Property<int> _privateLevelProperty = new Property<int>();
	private readonly Property<float> _privateXpProgressProperty = new Property<float>();
	private readonly Property<string> _privateSpellPowerProperty = new Property<string>();

	protected HumanUpPanelContext()
	{
		HumanDataProvider provider = Provider;
		if (provider == null)
			return;
		provider.Changed += Refresh;
		provider.XpChanged += Refresh;
		provider.SpellPowerChanged += Refresh;
		Refresh();
	}

	public event EmptyHandler OnUpdate;

	public Property<int> LevelProperty { get { return _privateLevelProperty; } }
	public int Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }

	public Property<float> XpProgressProperty { get { return _privateXpProgressProperty; } }
	public float XpProgress { get { return XpProgressProperty.GetValue(); } set { XpProgressProperty.SetValue(value); } }

	public Property<string> SpellPowerProperty { get { return _privateSpellPowerProperty; } }
	public string SpellPower { get { return SpellPowerProperty.GetValue(); } set { SpellPowerProperty.SetValue(value); } }

	protected abstract HumanDataProvider Provider { get; }

	/// <summary>
	/// Reads the provider again; a human not yet loaded (or no player yet: the HUD starts before the
	/// login) leaves the figures as they are.
	/// </summary>
	public void Refresh()
	{
		HumanDataProvider provider = Provider;
		if (provider == null || CoreBase.Game.User == null || provider.HumanData == null)
			return;
		Level = provider.Level;
		XpProgress = !provider.IsMaxLevel && provider.MaxXp > 0 ? (float)provider.Xp / provider.MaxXp : 1f;
		SpellPower = Helper.FormatNumberWithSeparator(provider.SpellPower);
		if (OnUpdate != null)
			OnUpdate();
	}
}
