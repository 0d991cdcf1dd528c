/// <summary>
/// One side's units in a report, lineCount cards a row; reinforcement and spy reports use it with
/// their own prefabs.
/// </summary>
public class ReportMailUserUnits : ReportMailUserUnitsBase
{
	protected readonly bool _reinforcement;
	protected readonly bool _spy;

	public ReportMailUserUnits(bool attacker, int lineCount = 3, bool reinforcement = false, bool spy = false,
		string prefabName = "UserUnits")
		: base(attacker, prefabName, lineCount)
	{
		_reinforcement = reinforcement;
		_spy = spy;
	}
}
