/*
 * Holds the state of the troop-sending footer as bindable properties and turns the panel's button
 * presses into its three events. The owner feeds it through UpdateCounters, UpdateTime,
 * UpdateTimeWithoutCompetitionBonuse and UpdateSendButtonState. UpdateCounters also rewrites every
 * label text and decides which selection buttons show. SendClick reads the disabled flag that
 * UpdateSendButtonState leaves behind; that flag starts false, so Send can fire before the first
 * state update.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

/// <summary>
/// The bottom of the send-troops panel: how many warriors are chosen against the march's
/// maximum, how much they carry, how long the march takes, and the choose-all, unselect and send
/// buttons (raising ChooseAll, UnselectAll and Send).
/// </summary>
public class WorldSendBlock : DynamicControl
{
	/// <summary>
	/// Readonly, so only this class's constructors can set it, and only the public one does.
	/// </summary>
	private readonly MarchType _marchType;

	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateCountLabelProperty = new Property<string>();
	private readonly Property<string> _privateCountProperty = new Property<string>();
	private readonly Property<string> _privateCapacityLabelProperty = new Property<string>();
	private readonly Property<string> _privateCapacityProperty = new Property<string>();
	private readonly Property<string> _privateTimeProperty = new Property<string>();
	private readonly Property<string> _privateTimeWithoutBonuseProperty = new Property<string>();
	private readonly Property<string> _privateSendButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateChooseAllButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateUnselectAllButtonTextProperty = new Property<string>();
	private readonly Property<int> _privateButtonStateVisibilityProperty = new Property<int>();
	private readonly Property<bool> _privateSendButtonDisabledProperty = new Property<bool>();
	private readonly Property<GameObject> _privateSendButtonGameObjectProperty = new Property<GameObject>();

	public event EmptyHandler ChooseAll;
	public event EmptyHandler UnselectAll;
	public event EmptyHandler Send;

	public WorldSendBlock(MarchType marchType) : this("World/WorldSendBlock")
	{
		_marchType = marchType;
	}

	/// <summary>
	/// Sets no march type, so a subclass built through this constructor always reports MarchType's
	/// default value.
	/// </summary>
	protected WorldSendBlock(string prefabName) : base(prefabName)
	{
	}

	public MarchType MarchType
	{
		get { return _marchType; }
	}

	/// <summary>The warriors chosen.</summary>
	public long LastCount { get; protected set; }
	/// <summary>What the chosen warriors carry.</summary>
	public long LastCapacity { get; protected set; }
	/// <summary>
	/// Only stored here; the footer shows no capacity without bonuses.
	/// </summary>
	public long LastCapacityWithoutBonuse { get; protected set; }
	/// <summary>
	/// Kept for callers; the displayed cap comes from the smaller of this and maxCount.
	/// </summary>
	public long MaxMarchUnits { get; protected set; }

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	public Property<string> CountLabelProperty { get { return _privateCountLabelProperty; } }
	public string CountLabel { get { return CountLabelProperty.GetValue(); } set { CountLabelProperty.SetValue(value); } }

	public Property<string> CountProperty { get { return _privateCountProperty; } }
	public string Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } }

	public Property<string> CapacityLabelProperty { get { return _privateCapacityLabelProperty; } }
	public string CapacityLabel { get { return CapacityLabelProperty.GetValue(); } set { CapacityLabelProperty.SetValue(value); } }

	public Property<string> CapacityProperty { get { return _privateCapacityProperty; } }
	public string Capacity { get { return CapacityProperty.GetValue(); } set { CapacityProperty.SetValue(value); } }

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	public Property<string> TimeWithoutBonuseProperty { get { return _privateTimeWithoutBonuseProperty; } }
	public string TimeWithoutBonuse { get { return TimeWithoutBonuseProperty.GetValue(); } set { TimeWithoutBonuseProperty.SetValue(value); } }

	public Property<string> SendButtonTextProperty { get { return _privateSendButtonTextProperty; } }
	public string SendButtonText { get { return SendButtonTextProperty.GetValue(); } set { SendButtonTextProperty.SetValue(value); } }

	public Property<string> ChooseAllButtonTextProperty { get { return _privateChooseAllButtonTextProperty; } }
	public string ChooseAllButtonText { get { return ChooseAllButtonTextProperty.GetValue(); } set { ChooseAllButtonTextProperty.SetValue(value); } }

	public Property<string> UnselectAllButtonTextProperty { get { return _privateUnselectAllButtonTextProperty; } }
	public string UnselectAllButtonText { get { return UnselectAllButtonTextProperty.GetValue(); } set { UnselectAllButtonTextProperty.SetValue(value); } }

	/// <summary>
	/// Which of the choose-all and unselect buttons show: 0 only unselect (the march is full), 1
	/// only choose-all (nothing chosen), 2 both.
	/// </summary>
	public Property<int> ButtonStateVisibilityProperty { get { return _privateButtonStateVisibilityProperty; } }
	public int ButtonStateVisibility { get { return ButtonStateVisibilityProperty.GetValue(); } set { ButtonStateVisibilityProperty.SetValue(value); } }

	public Property<bool> SendButtonDisabledProperty { get { return _privateSendButtonDisabledProperty; } }
	public bool SendButtonDisabled { get { return SendButtonDisabledProperty.GetValue(); } set { SendButtonDisabledProperty.SetValue(value); } }

	/// <summary>
	/// The send button of the prefab, bound by the scene.
	/// </summary>
	public Property<GameObject> SendButtonGameObjectProperty { get { return _privateSendButtonGameObjectProperty; } }
	public GameObject SendButtonGameObject { get { return SendButtonGameObjectProperty.GetValue(); } set { SendButtonGameObjectProperty.SetValue(value); } }

	/// <summary>
	/// The count and capacity replace the stored values rather than being added to them, so callers
	/// pass running totals. Every call also resets all label and button texts.
	/// </summary>
	public virtual void UpdateCounters(long deltaCount, long deltaCapacity, long maxCount, long lastCapacityWithoutBonuse, long maxMarchUnits)
	{
		LastCount = deltaCount;
		LastCapacity = deltaCapacity;
		LastCapacityWithoutBonuse = lastCapacityWithoutBonuse;
		MaxMarchUnits = maxMarchUnits;
		// For example, maxCount 5000 and maxMarchUnits 3000 give a cap of 3000, shown after the
		// chosen count.
		long max = System.Math.Min(maxCount, maxMarchUnits);
		Title = Language.Attack_Dialog.FormationOfTroop;
		SendButtonText = Language.Common.Send;
		ChooseAllButtonText = Language.Common.SelectAll;
		UnselectAllButtonText = Language.Common.RemoveSelected;
		CountLabel = Language.Attack_Dialog.Number;
		CapacityLabel = Language.Attack_Dialog.Capacity;
		Count = string.Format("{0} / {1}", Helper.FormatNumberWithSeparator(LastCount), Helper.FormatNumberWithSeparator(max));
		Capacity = Helper.FormatNumberWithSeparator(LastCapacity);
		// Max(max, 1) keeps a zero cap from counting as full while nothing is chosen. With a cap
		// of 3000: 3000 chosen gives 0, 1200 gives 2, and 0 gives 1. With a cap of 0, choosing one
		// warrior already counts as full.
		if (LastCount >= System.Math.Max(max, 1))
		{
			ButtonStateVisibility = 0;
		}
		else
		{
			// Reached only while the march is below its cap.
			SwitchButtonStateVisibility(UnitClass.Infantry);
		}
	}

	/// <summary>
	/// Shows choose-all alone while nothing is chosen, both buttons otherwise.
	/// </summary>
	protected void SwitchButtonStateVisibility(UnitClass unitClass)
	{
		// Reads LastCount, so it must run after LastCount is set for the current selection.
		ButtonStateVisibility = LastCount > 0 ? 2 : 1;
	}

	public void UpdateTime(double seconds)
	{
		// Zero or negative seconds clear the label instead of showing a zero time.
		Time = seconds > 0 ? seconds.SecondsToString() : string.Empty;
	}

	public void UpdateTimeWithoutCompetitionBonuse(double seconds)
	{
		// Same rule as UpdateTime, for the second label.
		TimeWithoutBonuse = seconds > 0 ? seconds.SecondsToString() : string.Empty;
	}

	public virtual void UpdateSendButtonState(bool canSend)
	{
		// Virtual, so a subclass can add to what a change of send state does.
		SendButtonDisabled = !canSend;
	}

	public void ChooseAllClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// With no subscriber, the press only plays the sound.
		if (ChooseAll != null)
		{
			ChooseAll();
		}
	}

	public void UnselectAllClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (UnselectAll != null)
		{
			UnselectAll();
		}
	}

	/// <summary>
	/// Unlike the other two presses, this one plays no sound.
	/// </summary>
	public void SendClick()
	{
		// A press while disabled is dropped here, whatever the prefab's button does.
		if (SendButtonDisabled)
		{
			return;
		}
		if (Send != null)
		{
			Send();
		}
	}
}
