/// <summary>
/// Names of the game's sounds that the screens play through SoundManager.PlaySoundByName.
/// </summary>
public static class SoundInGame
{
	/// <summary>
	/// Each constant's value is the same as its name. It is the name of a clip that SoundManager
	/// loads from Resources/Sounds by putting "Sounds/" in front of it. If a value is renamed, the
	/// clip's resource must be renamed too, or the sound no longer loads.
	/// </summary>
	public const string boost_window_click = "boost_window_click";
	public const string buildings_shop = "buildings_shop";
	public const string click_base = "click_base";
	public const string daily_events = "daily_events";
	public const string enter_place_of_power = "enter_place_of_power";
	public const string familiarity_player = "familiarity_player";
	public const string game_rate = "game_rate";
	public const string items = "items";
	public const string kb_competition_complete = "kb_competition_complete";
	public const string quests_window_click = "quests_window_click";
	public const string reward_for_loyality = "reward_for_loyality";
	public const string smithy_click = "smithy_click";
	public const string tasks = "tasks";
	public const string window_chose_reputes = "window_chose_reputes";
	public const string window_close = "window_close";
	public const string window_kingdom = "window_kingdom";
	public const string window_place_of_power = "window_place_of_power";
}
