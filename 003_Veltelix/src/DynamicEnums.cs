public enum AllianceMenuList {
	AllianceRules,
	AllianceCity,
	WallMessages,
	Statistics,
	ClanWars,
	ClanGifts,
	ClanHelp,
	ClanMarket,
	Assault,
	ClanMessages,
	LeaveClan,
	AllianceStatus,
	IncomingRequests,
	OutcomingRequests,
	ChangeName,
	ChangeArms,
	ChangeDescription,
	ChangeLeadership,
	RemoveAlliance,
	AllianceMarket, 
	AllianceMarketKatalog,
	AllianceMarketHistory
}

public enum AwardType {
	Undefined,
	Xp,
	Money,
	Item,
	Resource,
	Unit,
	Material,
	VipPoint
}

public enum CitySkinType {
	Default,
	Helloween
}

public enum GiftItemType {
	Undefined,
	SnowMan,
	Leprechaun,
	Rabbit,
	ThroneMonsters,
	Box,
	Pumpkin,
	Skeggy
}

public enum GUILocationType {
	Undefined,
	/// <summary>
	/// LoadScreen is pinned to 100 while the other members count up from 1, so a new location can
	/// take the next small number without colliding with it.
	/// </summary>
	LoadScreen = 100,
	City = 1,
	World = 2,
	Kingdoms = 3,
	AllianceCity = 4
}

public enum LayoutType {
	None,
	Horizontal,
	Vertical
}

public enum LevelDirection {
	/// <summary>
	/// Values are set by hand, so a member can't be reordered or inserted without changing the
	/// number it stands for.
	/// </summary>
	right = 0,
	left = 1,
	middle = 2
}

public enum HorizontalAnchor {
	Left,
	Center,
	Right
}

public enum CommandWaitingType {
	/// <summary>
	/// Start, End and Error keep the fixed values 0, 1 and 2, so reordering the members leaves each
	/// value unchanged.
	/// </summary>
	Start = 0,
	End = 1,
	Error = 2,
	// BasePlugin ends a wait with Stop on its reply and with Exception on act.err: the End and
	// Error that its listeners read.
	Stop = End,
	Exception = Error,
	// The listeners' names for the notice that a wait has started, which they let pass.
	None = Start,
	Begin = Start,
	Hide = Start,
	Reject = Start,
	InQueue = Start,
	Sending = Start
}

public enum FreeSpeedupProcessType {
	Undefined,
	Construction,
	Research
}

public enum KeyboardType {
	Text,
	Numbers,
	TextPassword,
    NumbersPassword
}

public enum ControlTweenState {
	Idle = 0,
	Showing = 1,
	Hidding = 2
}

public enum CompetitionStageState {
	Undefined,
	NotStarted,
	Started,
	Win,
	Lose
}

public enum CompetitionTabType {
	Competition = 0,
	Special = 1
}

public enum MailDirection {
	/// <summary>
	/// Undefined stays at zero, which makes it the value of a default MailDirection.
	/// </summary>
	Undefined = 0,
	Out = 1,
	In = 2
}

public enum MailControlBlockType {
	Undefined = 0,
	Mail = 1,
	Contact = 2
}

public static class KingdomCellType {
	/// <summary>
	/// These are byte constants rather than an enum, so a cell value can be compared as a plain
	/// byte without a cast.
	/// </summary>
	public const byte CantBuild = 0;
	public const byte Normal = 1;
	public const byte Wonder = 2;
}
