/*
 * Gives the shared alliance description block the alliance passed at construction, loading it from
 * the common description prefab.
 */
using Data;
using EZData;

public class EnemyAllianceDescriptionBlock : AllianceDescriptionBlockBase
{
	private readonly AllianceData _allianceData;

	protected override AllianceData Alliance
	{
		get { return _allianceData; }
	}

	public EnemyAllianceDescriptionBlock(AllianceData allianceData)
		: base("AlliancePanel/AllianceDescriptionBlock")
	{
		_allianceData = allianceData;
	}
}
