/*
 * Binds one AssaultData to a list row and keeps its counts and timer current. CreateControls
 * subscribes to the manager's AssaultUpdate event and fills the names, counts and availability.
 * Clean unsubscribes, so every created item must be cleaned before it stops receiving updates. The
 * per-second tick rewrites the remaining time. Three virtual colour properties let subclasses wrap
 * the current count in a colour tag.
 */
using EZData;

/// <summary>
/// A joint onslaught in a list: its creator and target, the gathered troops against the maximum
/// and the time left. Subclasses pick the colours of the counts.
/// </summary>
public class AssaultListItem : DynamicControl
{
	protected readonly AssaultData _assaultData;

	private readonly Property<string> _privateCreatorNameProperty = new Property<string>();
	private readonly Property<string> _privateTargetNameProperty = new Property<string>();
	private readonly Property<string> _privateUnitsCountProperty = new Property<string>();
	private readonly Property<string> _privateMarchesCountProperty = new Property<string>();
	private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
	private readonly Property<bool> _privateNotAvailableProperty = new Property<bool>();

	public AssaultListItem(AssaultData assaultData, string prefab) : base(prefab)
	{
		_assaultData = assaultData;
	}

	public AssaultData AssaultData
	{
		get { return _assaultData; }
	}

	public Property<string> CreatorNameProperty { get { return _privateCreatorNameProperty; } }
	public string CreatorName { get { return CreatorNameProperty.GetValue(); } set { CreatorNameProperty.SetValue(value); } }

	public Property<string> TargetNameProperty { get { return _privateTargetNameProperty; } }
	public string TargetName { get { return TargetNameProperty.GetValue(); } set { TargetNameProperty.SetValue(value); } }

	public Property<string> UnitsCountProperty { get { return _privateUnitsCountProperty; } }
	public string UnitsCount { get { return UnitsCountProperty.GetValue(); } set { UnitsCountProperty.SetValue(value); } }

	public Property<string> MarchesCountProperty { get { return _privateMarchesCountProperty; } }
	public string MarchesCount { get { return MarchesCountProperty.GetValue(); } set { MarchesCountProperty.SetValue(value); } }

	public Property<string> TimeLeftProperty { get { return _privateTimeLeftProperty; } }
	public string TimeLeft { get { return TimeLeftProperty.GetValue(); } set { TimeLeftProperty.SetValue(value); } }

	public Property<bool> NotAvailableProperty { get { return _privateNotAvailableProperty; } }
	public bool NotAvailable { get { return NotAvailableProperty.GetValue(); } set { NotAvailableProperty.SetValue(value); } }

	/// <summary>
	/// Colour of a count's caption.
	/// </summary>
	protected virtual string DefaultCountColor
	{
		get { return string.Empty; }
	}

	/// <summary>
	/// Colour of a count below its maximum.
	/// </summary>
	protected virtual string NotMaxCountColor
	{
		get { return string.Empty; }
	}

	/// <summary>
	/// Colour of a count that reached its maximum.
	/// </summary>
	protected virtual string MaxCountColor
	{
		get { return string.Empty; }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
		// A missing creator or target shows as an empty name.
		CreatorName = _assaultData.UserCreator != null ? DataHelper.GetUserNameWithAllianceTag(_assaultData.UserCreator) : string.Empty;
		TargetName = _assaultData.UserDestination != null ? DataHelper.GetUserNameWithAllianceTag(_assaultData.UserDestination) : string.Empty;
		// Called once directly so the counts are filled before the first update event arrives.
		AssaultUpdateHandler(_assaultData);
		InitIsAvailable();
		PerSecondUpdate();
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
	}

	/// <summary>
	/// The counts follow the onslaught's updates.
	/// </summary>
	private void AssaultUpdateHandler(AssaultData assault)
	{
		// This reads the item's own AssaultData, not the event's argument, and it runs for every
		// assault update, not only this one's. It therefore depends on the manager updating the
		// kept instance in place.
		UnitsCount = FormatCount(_assaultData.CurrentUnits, _assaultData.MaxUnits);
		MarchesCount = FormatCount(_assaultData.CurrentMarches, _assaultData.MaxMarches);
	}

	protected override void PerSecondUpdate()
	{
		base.PerSecondUpdate();
		// A remaining time of zero or less shows nothing instead of a zero countdown.
		TimeLeft = _assaultData.RemainingTime > 0 ? _assaultData.RemainingTime.SecondsToString() : string.Empty;
	}

	/// <summary>
	/// An onslaught the player takes no part in is shown as not available.
	/// </summary>
	protected virtual void InitIsAvailable()
	{
		// The item is marked not available unless the creator and the player both have an alliance
		// and the two ids match; any missing link also counts as not available.
		NotAvailable = _assaultData.UserCreator == null || CoreBase.Game.User.Alliance == null
			|| _assaultData.UserCreator.Alliance == null || _assaultData.UserCreator.Alliance.Id != CoreBase.Game.User.Alliance.Id;
	}

	private string FormatCount(int count, int max)
	{
		// Example: 500 of 500 uses MaxCountColor and 120 of 500 uses NotMaxCountColor. The colour
		// wraps only the current count.
		string color = count >= max ? MaxCountColor : NotMaxCountColor;
		// The closing [-] tag is added only when a colour was opened, so the base class with its
		// empty colours yields plain text such as 120/500.
		string close = string.IsNullOrEmpty(color) ? string.Empty : "[-]";
		return string.Format("{0}{1}{2}/{3}", color, Helper.FormatNumberWithSeparator(count), close, Helper.FormatNumberWithSeparator(max));
	}

	/// <summary>
	/// Opens the onslaught's details.
	/// </summary>
	public virtual void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenAssaultDetailPanel(_assaultData);
	}

	/// <summary>
	/// The press hooks do nothing here; subclasses may override them.
	/// </summary>
	public virtual void PressStart()
	{
	}

	public virtual void PressEnd()
	{
	}
}
