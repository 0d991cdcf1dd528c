/*
 * Renders one slot of an assault's party list in one of three states and lets the list reuse the
 * item through UpdateItem. The constructor calls UpdateItem, which stores the party and assault,
 * derives the bound flags and texts, and refreshes the progress text. The per-second tick then
 * keeps that text counting down. Clicks are forwarded with the party data unless the slot is
 * blocked, or free but closed to new users. Removing a member asks for confirmation before the
 * removal is sent to the server.
 */
using Data;
using EZData;

/// <summary>
/// A slot of a joint onslaught's troop: a joined party (its player, warriors and march progress),
/// a free slot to join, or a blocked slot. Subclasses pick the colours and the layout.
/// </summary>
public class AssaultPartyListItem : DynamicControl
{
	public enum PartyItemState
	{
		Blocked,
		Free,
		Filled,
	}

	protected AssaultPartyData _partyData;
	protected AssaultData _assaultData;
	/// <summary>
	/// The slot's position in the list, fixed at construction, while UpdateItem can swap the other
	/// data.
	/// </summary>
	protected readonly int _index;
	private PartyItemState _itemState;
	private bool _canAddUser;

	/// <summary>
	/// The onslaught's target, kept by the list for the slots it adds later.
	/// </summary>
	public LocationData userDestinationLocation;

	private readonly Property<string> _privateUserNameProperty = new Property<string>();
	private readonly Property<string> _privateWarriorsCountProperty = new Property<string>();
	private readonly Property<string> _privateProgressTextProperty = new Property<string>();
	private readonly Property<bool> _privateIsFilledProperty = new Property<bool>();
	private readonly Property<bool> _privateIsFreeProperty = new Property<bool>();
	private readonly Property<bool> _privateCanRemoveProperty = new Property<bool>();

	public event ParameterHandler<AssaultPartyData> Clicked;

	/// <summary>
	/// By default a slot is blocked unless the caller says otherwise.
	/// </summary>
	public AssaultPartyListItem(AssaultPartyData party, AssaultData assault, int index, PartyItemState itemState = PartyItemState.Blocked, bool canAddUser = true)
		: base("Assault/AssaultPartyListItem")
	{
		_index = index;
		UpdateItem(party, assault, itemState, canAddUser);
	}

	public PartyItemState ItemState
	{
		get { return _itemState; }
	}

	public Property<string> UserNameProperty { get { return _privateUserNameProperty; } }
	public string UserName { get { return UserNameProperty.GetValue(); } set { UserNameProperty.SetValue(value); } }

	public Property<string> WarriorsCountProperty { get { return _privateWarriorsCountProperty; } }
	public string WarriorsCount { get { return WarriorsCountProperty.GetValue(); } set { WarriorsCountProperty.SetValue(value); } }

	public Property<string> ProgressTextProperty { get { return _privateProgressTextProperty; } }
	public string ProgressText { get { return ProgressTextProperty.GetValue(); } set { ProgressTextProperty.SetValue(value); } }

	public Property<bool> IsFilledProperty { get { return _privateIsFilledProperty; } }
	public bool IsFilled { get { return IsFilledProperty.GetValue(); } set { IsFilledProperty.SetValue(value); } }

	public Property<bool> IsFreeProperty { get { return _privateIsFreeProperty; } }
	public bool IsFree { get { return IsFreeProperty.GetValue(); } set { IsFreeProperty.SetValue(value); } }

	public Property<bool> CanRemoveProperty { get { return _privateCanRemoveProperty; } }
	public bool CanRemove { get { return CanRemoveProperty.GetValue(); } set { CanRemoveProperty.SetValue(value); } }

	protected virtual string DefaultCountColor { get { return string.Empty; } }
	protected virtual string NotMaxCountColor { get { return string.Empty; } }
	protected virtual string MaxCountColor { get { return string.Empty; } }
	protected virtual string ProgressDefaultColor { get { return string.Empty; } }
	protected virtual string ProgressErrorColor { get { return string.Empty; } }

	public void UpdateItem(AssaultPartyData party, AssaultData assault, PartyItemState itemState, bool canAddUser = true)
	{
		_partyData = party;
		_assaultData = assault;
		_itemState = itemState;
		_canAddUser = canAddUser;
		// A Filled state with null party data is shown as not filled, which also guards the party
		// reads below.
		IsFilled = itemState == PartyItemState.Filled && party != null;
		// Example: a Free slot with canAddUser false shows as neither free nor filled, and Click
		// ignores it.
		IsFree = itemState == PartyItemState.Free && canAddUser;
		UserName = IsFilled && party.User != null ? DataHelper.GetUserName(party.User) : string.Empty;
		WarriorsCount = IsFilled ? FormatWarriorsCount() : string.Empty;
		// The creator removes anyone; a member removes his own party.
		CanRemove = IsFilled && (assault.UserCreator.Id == CoreBase.Game.User.Id || party.User != null && party.User.Id == CoreBase.Game.User.Id);
		// Called here so the progress text is correct at once, without waiting for the next tick.
		PerSecondUpdate();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateWidgetHeight();
		AddBottomSpacing();
	}

	protected override void PerSecondUpdate()
	{
		base.PerSecondUpdate();
		if (!IsFilled)
		{
			ProgressText = string.Empty;
			return;
		}
		// Example: with 90 seconds left, the countdown shows in the default colour; at 0 or below,
		// the assault caption shows in the error colour.
		double left = _partyData.RemainingTime;
		ProgressText = left > 0 ? ProgressDefaultColor + left.SecondsToString() : ProgressErrorColor + Language.Common.Assault;
	}

	protected virtual string FormatWarriorsCount()
	{
		return DefaultCountColor + Helper.FormatNumberWithSeparator(_partyData.UnitCount);
	}

	protected virtual void UpdateWidgetHeight()
	{
	}

	protected virtual void AddBottomSpacing()
	{
	}

	public void Click()
	{
		// Blocked slots, and free slots closed to new users, take no click and play no sound.
		if (_itemState == PartyItemState.Blocked || !_canAddUser && _itemState == PartyItemState.Free)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		if (Clicked != null)
		{
			// For a free slot, the party data passed here can be null, since UpdateItem accepts a
			// null party.
			Clicked(_partyData);
		}
	}

	public void RemoveMemberClick()
	{
		RemoveMemberClickHandler();
	}

	protected virtual void RemoveMemberClickHandler()
	{
		// The dialog's withdraw button runs CancelAssault, and its cancel button just goes back.
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouSureYouWantToLeaveOnslaught, CancelAssault, Language.Common.Withdraw, PanelManager.Back, Language.Common.Cancel, false);
	}

	/// <summary>
	/// Closes the confirmation and takes the party out of the onslaught.
	/// </summary>
	protected void CancelAssault()
	{
		PanelManager.Back();
		// The request uses the party's own user id, so when the creator removes another member,
		// that member's id is sent.
		CoreBase.Server.Assault.RemoveMember(CoreBase.Game.User.CurrentCityId, _assaultData.Id, _partyData.User.Id, _partyData.Id);
	}
}
