/*
 * Binds a menu entry's caption, count and counter visibility. The constructor fixes the int type,
 * takes the caption from GetCaption and sets the starting count through UpdateCount. After that,
 * only UpdateCount changes the row. Select plays the click sound and passes the type to the
 * Selected subscribers.
 */
using EZData;

/// <summary>
/// One entry of the alliance menu (rules, city, wall, statistics, battles, gifts, help, market,
/// onslaughts, message to all, leave), with a counter; Select raises Selected with the entry's
/// type.
/// </summary>
public class AllianceMenuBlockControl : DynamicControl
{
	/// <summary>
	/// The same int key GetCaption maps to a caption; it is never changed after construction.
	/// </summary>
	private readonly int _type;
	private readonly Property<string> _privateCaptionProperty = new Property<string>();
	private readonly Property<int> _privateCountProperty = new Property<int>();
	private readonly Property<bool> _privateCountVisibleProperty = new Property<bool>();

	public event ParameterHandler<int> Selected;

	public AllianceMenuBlockControl(int type, int count, string prefabName) : base(prefabName)
	{
		_type = type;
		Caption = GetCaption(type);
		UpdateCount(count);
	}

	public int Type
	{
		get { return _type; }
	}

	public Property<string> CaptionProperty
	{
		get { return _privateCaptionProperty; }
	}

	public string Caption
	{
		get { return CaptionProperty.GetValue(); }
		set { CaptionProperty.SetValue(value); }
	}

	public Property<int> CountProperty
	{
		get { return _privateCountProperty; }
	}

	public int Count
	{
		get { return CountProperty.GetValue(); }
		set { CountProperty.SetValue(value); }
	}

	public Property<bool> CountVisibleProperty
	{
		get { return _privateCountVisibleProperty; }
	}

	public bool CountVisible
	{
		get { return CountVisibleProperty.GetValue(); }
		set { CountVisibleProperty.SetValue(value); }
	}

	public void UpdateCount(int count)
	{
		Count = count;
		// The counter shows only for counts above zero. Example: 3 shows "3", while 0 or a
		// negative count hides it.
		CountVisible = count > 0;
	}

	public void Select()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// With no subscriber, a click only plays the sound.
		if (Selected != null)
		{
			Selected(_type);
		}
	}

	private static string GetCaption(int type)
	{
		switch (type)
		{
			case 0:
				return Language.Alliance_PlayerIn_Dialog.EnlistmentToClan;
			case 1:
				return Language.NewStrongholdStatistics.Stronghold;
			case 2:
				return Language.Alliance_PlayerIn_Dialog.WallOfClan;
			case 3:
				return Language.Alliance_PlayerIn_Dialog.Statistics;
			case 4:
				return Language.Alliance_PlayerIn_Dialog.BattlesOfClanParticipants;
			case 5:
				return Language.Chat_Dialog.SendGift;
			case 6:
				return Language.Alliance_PlayerIn_Dialog.HelpOfClanParticipants;
			case 7:
				return Language.HelpForWindow.Market;
			case 8:
				return Language.Common.Onslaught;
			case 9:
				return Language.Alliance_PlayerIn_Dialog.MessageToAllClanParticipants;
			case 10:
				return Language.Alliance_PlayerIn_Dialog.QuitClan;
			// A type outside 0 to 10 gets an empty caption and raises no error.
			default:
				return string.Empty;
		}
	}
}
