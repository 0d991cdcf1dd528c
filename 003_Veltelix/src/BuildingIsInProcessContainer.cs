/// <summary>
/// Said when a building is asked for while the only builder is busy and no second builder can be had.
/// </summary>
public class BuildingIsInProcessContainer : WorldLocationTextBlock
{
	public BuildingIsInProcessContainer()
		: base(BuildingIsInProgressWithSecondBuilder.GetBusyText(), "Dialogs/BuildingIsInProcessContainer")
	{
	}
}
