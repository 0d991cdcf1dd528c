/*
 * Turns a system mail's coordinates into text and moves the map there on a click. Position is set
 * from System's X, Y and kingdom once the base controls are built, and GoToPosition closes the
 * panels and navigates to that same point.
 */
using EZData;

/// <summary>
/// The message of a system mail about a place, with its coordinates; a click goes there.
/// </summary>
public class InfoSystemMailControlWithPoint : InfoSystemMailControl
{
	private readonly Property<string> _privatePositionProperty = new Property<string>();

	/// <summary>
	/// A null or empty prefab name falls back to the "InfoBlockWithPoint" prefab.
	/// </summary>
	public InfoSystemMailControlWithPoint(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "InfoBlockWithPoint" : prefabName)
	{
	}

	public Property<string> PositionProperty { get { return _privatePositionProperty; } }

	public string Position
	{
		get { return PositionProperty.GetValue(); }
		set { PositionProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Position = Helper.CoordToUIString(new Point(System.PositionX, System.PositionY, System.KingdomId), true);
	}

	public void GoToPosition()
	{
		PanelManager.CloseAll();
		CoreBase.Game.KingdomManager.NavigateToLocation(new Point(System.PositionX, System.PositionY, System.KingdomId), true, default(UnityEngine.Vector2));
	}
}
