using EZData;

/// <summary>
/// The city skin of the boost dialog (Data "cityBoostSkin"): its name and how long it still lasts
/// when it is the city's own.
/// </summary>
public class CurrentCitySkinDescriptionControl : DynamicControl
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateTimeLeftProperty = new Property<string>();

	public CurrentCitySkinDescriptionControl()
		: base("CitySkin/CurrentCitySkinDescriptionControl")
	{
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> TimeLeftProperty { get { return _privateTimeLeftProperty; } }
	public string TimeLeft { get { return TimeLeftProperty.GetValue(); } set { TimeLeftProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var skin = Data.Get<DictionaryInfo.CityBoostSkin>("cityBoostSkin");
		Name = Language.Common.CitySkinCaption;
		var active = CoreBase.Game.User.CurrentCity.BoostSkin;
		if (active != null && skin != null && active.Skin != null && active.Skin.Id == skin.Id)
			TimeLeft = Helper.SecondsToString(active.RemainingTime, " ");
	}
}
