/*
 * Picks the provider in CreateControls (the one in Data, else the user's hero), hooks UpdateData
 * to its XpChanged and fills the bar once; Clean unhooks it. UpdateData writes a "Level N" title,
 * a fill from 0 to 1 and an "xp/max" text, and is virtual, so a derived bar can word these its own
 * way.
 */
using EZData;

/// <summary>
/// The experience bar of the experience items panel: the level and how far the hero or counselor
/// (Data.HumanProvider, the hero when none) is into it.
/// </summary>
public class HeroExpBarControl : DynamicControl
{
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateProgressValueProperty = new Property<string>();
	private readonly Property<float> _privateScrollValueProperty = new Property<float>();

	public HeroExpBarControl(string prefabName = "Hero/HeroExpBarControl")
		: base(prefabName)
	{
	}

	public HumanDataProvider HumanProvider { get; protected set; }

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	public Property<string> ProgressValueProperty { get { return _privateProgressValueProperty; } }
	public string ProgressValue { get { return ProgressValueProperty.GetValue(); } set { ProgressValueProperty.SetValue(value); } }

	public Property<float> ScrollValueProperty { get { return _privateScrollValueProperty; } }
	public float ScrollValue { get { return ScrollValueProperty.GetValue(); } set { ScrollValueProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		HumanProvider = Data.HumanProvider ?? UserHeroDataProvider.Instance;
		HumanProvider.XpChanged += UpdateData;
		UpdateData();
	}

	/// <summary>
	/// Clean only unhooks when CreateControls has set HumanProvider; while it is still null there
	/// is nothing to remove.
	/// </summary>
	public override void Clean()
	{
		if (HumanProvider != null)
			HumanProvider.XpChanged -= UpdateData;
		base.Clean();
	}

	protected virtual void UpdateData()
	{
		Title = string.Format("{0} {1}", Language.Stronghold_Statistics_AnyResourse_Screen.Level, HumanProvider.Level);
		// The top level has no next level to read MaxXp from.
		if (HumanProvider.IsMaxLevel)
		{
			ScrollValue = 1f;
			ProgressValue = Language.Common.Maximum;
			return;
		}
		// The float cast keeps the fraction: Xp 250 and MaxXp 1000 give 0.25, not 0. A MaxXp of 0
		// shows a full bar instead of dividing by zero.
		ScrollValue = HumanProvider.MaxXp > 0 ? (float)HumanProvider.Xp / HumanProvider.MaxXp : 1f;
		ProgressValue = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(HumanProvider.Xp), Helper.FormatNumberWithSeparator(HumanProvider.MaxXp));
	}
}
