/*
 * Shows one resource's tile: its title from ResourcesHelper, its icon from PriceSlot, and the
 * current city's hourly gain with number separators. The values are set only in CreateControls,
 * and Click hands the stored resource type to Clicked listeners.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// A resource's tile on the economy tab: icon, name and hourly production; a tap raises Clicked
/// with the resource.
/// </summary>
public class ResourceStatisticsTileBlock : DynamicControl
{
	/// <summary>
	/// Fixed at construction; the title, icon, value and click argument all come from it.
	/// </summary>
	private readonly ResourceType _resourceType;
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateValueProperty = new Property<string>();
	private readonly Property<string> _privateIconProperty = new Property<string>();

	public ResourceStatisticsTileBlock(ResourceType resourceType)
		: base("BuildingsPanel/Castle/StatisticItems/Economy/ResourceStatisticsTileBlock")
	{
		_resourceType = resourceType;
	}

	public event ParameterHandler<ResourceType> Clicked;

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	public Property<string> ValueProperty { get { return _privateValueProperty; } }
	public string Value { get { return ValueProperty.GetValue(); } set { ValueProperty.SetValue(value); } }

	public Property<string> IconProperty { get { return _privateIconProperty; } }
	public string Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Title = ResourcesHelper.GetTitleText(_resourceType);
		Icon = PriceSlot.IconOf(_resourceType);
		// With no current city, or no entry for this resource in it, the tile shows "0" instead of
		// failing.
		var city = CoreBase.Game.User.CurrentCity;
		Value = city != null && city.Resources.ContainsKey(_resourceType) ? Helper.FormatNumberWithSeparator(city.Resources[_resourceType].GainHour) : "0";
	}

	public void Click()
	{
		// With no listener the tap is dropped.
		if (Clicked != null)
			Clicked(_resourceType);
	}
}
