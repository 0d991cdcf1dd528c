/*
 * Shows one unit type beside an optional weaker type and an optional stronger type. Each icon name
 * and each side's visibility are held in EZData properties. The constructor sets all of them,
 * taking the icon names from CreateIcon, which a subclass can override to build its own sprite
 * names.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// A row of a unit's characteristics: the unit's type, a type it is weak against and one it is
/// strong against (Empty hides that side).
/// </summary>
public class BarrackUnitCharacteristicsItem : DynamicControl
{
	private readonly Property<string> _privateCurrentIconProperty = new Property<string>();
	private readonly Property<string> _privateWeakIconProperty = new Property<string>();
	private readonly Property<string> _privateStrengthIconProperty = new Property<string>();
	private readonly Property<bool> _privateWeakVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateStrengthVisibleProperty = new Property<bool>();

	public BarrackUnitCharacteristicsItem(UnitType currentId, UnitType weakId = UnitType.Empty, UnitType strengthId = UnitType.Empty)
		: base("BuildingsPanel/Barrack/Unit/BarrackUnitCharacteristicsItem")
	{
		// CreateIcon is virtual and called from the constructor, so an override runs before the
		// subclass's own constructor body and must not rely on fields that body sets.
		CurrentIcon = CreateIcon(currentId);
		// With the base CreateIcon, an Empty side still gets the icon name "Empty"; the visibility
		// flags below are what hide it.
		WeakIcon = CreateIcon(weakId);
		StrengthIcon = CreateIcon(strengthId);
		WeakVisible = weakId != UnitType.Empty;
		StrengthVisible = strengthId != UnitType.Empty;
	}

	public Property<string> CurrentIconProperty { get { return _privateCurrentIconProperty; } }
	public string CurrentIcon { get { return CurrentIconProperty.GetValue(); } set { CurrentIconProperty.SetValue(value); } }

	public Property<string> WeakIconProperty { get { return _privateWeakIconProperty; } }
	public string WeakIcon { get { return WeakIconProperty.GetValue(); } set { WeakIconProperty.SetValue(value); } }

	public Property<string> StrengthIconProperty { get { return _privateStrengthIconProperty; } }
	public string StrengthIcon { get { return StrengthIconProperty.GetValue(); } set { StrengthIconProperty.SetValue(value); } }

	public Property<bool> WeakVisibleProperty { get { return _privateWeakVisibleProperty; } }
	public bool WeakVisible { get { return WeakVisibleProperty.GetValue(); } set { WeakVisibleProperty.SetValue(value); } }

	public Property<bool> StrengthVisibleProperty { get { return _privateStrengthVisibleProperty; } }
	public bool StrengthVisible { get { return StrengthVisibleProperty.GetValue(); } set { StrengthVisibleProperty.SetValue(value); } }

	/// <summary>
	/// The sprite name of a unit type.
	/// </summary>
	protected virtual string CreateIcon(UnitType unitType)
	{
		// Enum.ToString gives the member's name, and a value with no named member gives its number
		// as text.
		return unitType.ToString();
	}
}
