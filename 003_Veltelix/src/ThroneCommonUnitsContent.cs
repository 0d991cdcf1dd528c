/*
 * A throne panel control on the "WorldThrone/ThroneCommonUnitsContent" prefab that holds three
 * bindable text values, for battle units, spy units and reinforcements, and raises ItemClicked
 * when its details action fires. Each count is stored in its own Property<string>, and the plain
 * string accessor of the same name reads and writes through that property, so bound views see
 * every change.
 */
using EZData;

/// <summary>
/// Shows count of gelocated units for the  throne
/// </summary>
public class ThroneCommonUnitsContent : DynamicControl
{
	private readonly Property<string> _privateBattleUnitsCountProperty = new Property<string>();
	private readonly Property<string> _privateSpyUnitsCountProperty = new Property<string>();
	private readonly Property<string> _privateReinforcesCountProperty = new Property<string>();

  public ThroneCommonUnitsContent() : base("WorldThrone/ThroneCommonUnitsContent")
  {
  }
	
	public Property<string> BattleUnitsCountProperty
	{
		get { return _privateBattleUnitsCountProperty; }
	}
	
	public string BattleUnitsCount
	{
		get { return BattleUnitsCountProperty.GetValue(); }
		set { BattleUnitsCountProperty.SetValue(value); }
	}
	
	public Property<string> SpyUnitsCountProperty
	{
		get { return _privateSpyUnitsCountProperty; }
	}
	
	public string SpyUnitsCount
	{
		get { return SpyUnitsCountProperty.GetValue(); }
		set { SpyUnitsCountProperty.SetValue(value); }
	}
	
	public Property<string> ReinforcesCountProperty
	{
		get { return _privateReinforcesCountProperty; }
	}
	
	public string ReinforcesCount
	{
		get { return ReinforcesCountProperty.GetValue(); }
		set { ReinforcesCountProperty.SetValue(value); }
	}

  public event EmptyHandler ItemClicked;

	#region Action event handlers

	public void DetailsClick()
	{
		// With no subscriber attached, the click does nothing.
		if (ItemClicked != null)
			ItemClicked();
	}
	#endregion
}
