/// <summary>
/// Description using the action prefab and 47 units of height padding.
/// </summary>
public class MaintenanceActionDescription : MaintenanceDescription
{
	public MaintenanceActionDescription(string text) : base(text, "Maintenance/ActionDescription")
	{
		this._textPadding = 47;
	}
}
