using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// One price of a price holder: the resource's icon, the amount, and whether the city holds it.
/// </summary>
public class PriceSlot : DynamicControl
{
	private readonly Property<string> _privateIconNameProperty = new Property<string>();
	private readonly Property<string> _privateValueProperty = new Property<string>();
	private readonly Property<bool> _privateIsEnoughProperty = new Property<bool>();

	public PriceSlot(string iconName, long value, bool isEnough, string prefabName = null)
		: base(prefabName ?? "Blocks/PriceSlot")
	{
		IconName = iconName;
		Value = Helper.FormatNumberWithSeparator(value);
		IsEnough = isEnough;
	}

	public Property<string> IconNameProperty { get { return _privateIconNameProperty; } }
	public string IconName { get { return IconNameProperty.GetValue(); } set { IconNameProperty.SetValue(value); } }

	public Property<string> ValueProperty { get { return _privateValueProperty; } }
	public string Value { get { return ValueProperty.GetValue(); } set { ValueProperty.SetValue(value); } }

	public Property<bool> IsEnoughProperty { get { return _privateIsEnoughProperty; } }
	public bool IsEnough { get { return IsEnoughProperty.GetValue(); } set { IsEnoughProperty.SetValue(value); } }

	/// <summary>
	/// True when the current city holds at least the amount of the resource.
	/// </summary>
	public static bool CityHas(ResourceType type, long value)
	{
		var city = CoreBase.Game.User.CurrentCity;
		return city != null && city.Resources.ContainsKey(type) && city.Resources[type].Value >= value;
	}

	public static string IconOf(ResourceType type)
	{
		return "icon_resource_" + type.ToString().ToLowerInvariant();
	}
}
