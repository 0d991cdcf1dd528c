using Data;

/// <summary>
/// The rules of the player's alliance, asked of the server when the panel opens; the leaders can
/// add, change and remove rules.
/// </summary>
public class AllianceRulesPanel : CaptionPanel
{
	public enum Mode
	{
		None,
		Edit,
	}

	private Scroll _scroll;
	private int _count;

	protected override void CreateControls()
	{
		DontCleanPanel = true;
		base.CreateControls();
		Caption = Language.Alliance_PlayerIn_Dialog.MenuOfClan;
		IsFlexibleWidth = IsFlexibleHeight = true;
		BackgroundControl bg = AddChild(new BackgroundControl());
		bg.AddChild(new VBorderSpacingControl(14));
		_scroll = bg.AddChild(new Scroll());
		CoreBase.Server.Alliance.AllianceRules += AllianceRulesHandler;
		CoreBase.Server.Alliance.AllianceRuleAdded += AllianceRuleChangedHandler;
		CoreBase.Server.Alliance.AllianceRuleUpdated += AllianceRuleChangedHandler;
		CoreBase.Server.Alliance.AllianceRuleRemoved += AllianceRuleRemovedHandler;
		CoreBase.Server.Alliance.AllianceRulesChanged += RequestRules;
		RequestRules();
	}

	public override void Clean()
	{
		CoreBase.Server.Alliance.AllianceRules -= AllianceRulesHandler;
		CoreBase.Server.Alliance.AllianceRuleAdded -= AllianceRuleChangedHandler;
		CoreBase.Server.Alliance.AllianceRuleUpdated -= AllianceRuleChangedHandler;
		CoreBase.Server.Alliance.AllianceRuleRemoved -= AllianceRuleRemovedHandler;
		CoreBase.Server.Alliance.AllianceRulesChanged -= RequestRules;
		base.Clean();
	}

	/// <summary>
	/// The leaders (and a panel opened for editing) can change the rules.
	/// </summary>
	public bool CanEdit
	{
		get { return CoreBase.Game.User.IsAllianceLeaderOrRang4 || Data.Get<Mode>("mode") == Mode.Edit; }
	}

	/// <summary>
	/// Opens the new rule's panel; the rule goes after the existing ones.
	/// </summary>
	public void AddRuleClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenAllianceAddRulePanel(_count);
	}

	private void RequestRules()
	{
		CoreBase.Server.Alliance.GetAllianceRules();
	}

	private void AllianceRulesHandler(AllianceRulesData rules)
	{
		_scroll.CleanChilds();
		_count = rules.List.Count;
		if (_count == 0)
		{
			_scroll.AddChild(new NoBlock(Language.ClanStore_Dialog.NoItemsAvailableAtTheMoment));
		}
		bool canEdit = CanEdit;
		foreach (var rule in rules.List)
		{
			_scroll.AddChild(IoCSetup.Resolve<AllianceRuleItem>(rule, canEdit));
		}
		Update();
	}

	private void AllianceRuleChangedHandler(AllianceRuleData rule)
	{
		RequestRules();
	}

	private void AllianceRuleRemovedHandler(string ruleId)
	{
		RequestRules();
	}
}
