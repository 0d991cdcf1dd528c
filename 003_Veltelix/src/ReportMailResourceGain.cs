/*
 * Lists the resources carried off by a battle or a loot march: GetResources picks the source, and
 * CreateControls adds one present item per resource with a positive amount.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// The resources a battle or a loot march carried off, one item a resource.
/// </summary>
public class ReportMailResourceGain : ReportMailBattleBlock
{
	public ReportMailResourceGain() : this("ReportMailResourceGain")
	{
	}

	protected ReportMailResourceGain(string prefabName) : base(prefabName)
	{
	}

	/// <summary>
	/// Battle resources win over loot resources when both exist; with neither, the result is null
	/// and no items are added.
	/// </summary>
	protected virtual BattleResourceData GetResources()
	{
		if (Battle != null && Battle.Resources != null)
			return Battle.Resources;
		return Loot != null ? Loot.Resources : null;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var resources = GetResources();
		if (resources == null)
			return;
		foreach (KeyValuePair<ResourceType, long> pair in resources.Resources)
		{
			// Zero or negative amounts are skipped, so they get no item.
			if (pair.Value > 0)
				AddChild(new ReportPresentItem(pair.Key, pair.Value));
		}
	}
}
