using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Raises the ace (Data "ace") to its next level for resources; hidden at the last level and while
/// an upgrade runs.
/// </summary>
public class AceImproveBlock : ImproveBlock
{
	public AceImproveBlock(string prefab)
		: base(prefab)
	{
	}

	protected DictionaryInfo.Ace Ace { get { return Data.Get<DictionaryInfo.Ace>("ace"); } }

	/// <summary>
	/// The upgrade button, which the pantheon tutorial points at.
	/// </summary>
	public UnityEngine.GameObject TutorialImproveButton { get { return ImproveButtonGameObject; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		ImproveButtonText = Language.PantheonAes.EnhanceBtn;
		AcesUpdate();
	}

	protected override void AcesUpdate()
	{
		base.AcesUpdate();
		if (Data == null)
			return;
		int level = DataHelper.GetAceLevel(Ace.Id, Data.CityId);
		bool canUpgrade = level < Ace.Levels.Count && DataHelper.GetAceUpgradeQueueData(Ace.Id, Data.CityId) == null;
		Visible = canUpgrade;
		// As the other improve blocks: the next level's requirements must be met (its price, as ImproveClick, may be bought).
		DictionaryInfo.Condition problems = canUpgrade ? DataHelper.GetUpgradeProblems(Data.CityId, level + 1, Ace) : null;
		CanImprove = canUpgrade && (problems == null || problems.Requirements.Count == 0);
		ImproveText = string.Format(Language.PantheonAes.CostEnhanceToLevel, level + 1);
	}

	public override void ImproveClick()
	{
		base.ImproveClick();
		if (Server.BasePlugin.IsWaitCommand || Data == null || ParentPanel == null || ParentPanel.IsCleaning)
			return;
		int level = DataHelper.GetAceLevel(Ace.Id, Data.CityId) + 1;
		DictionaryInfo.Condition problems = DataHelper.GetUpgradeProblems(Data.CityId, level, Ace);
		if (problems != null && problems.Prices.Count > 0)
		{
			PanelManager.OpenResourceBuyPanel(Data.CityId, Ace.Levels[level].Obtains);
			return;
		}
		CoreBase.Server.Aces.Upgrade(Data.CityId, Ace.Id, ObtainType.Resources);
	}
}
