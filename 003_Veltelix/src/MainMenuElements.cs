/// <summary>
/// The entries of the main menu; each value is the entry's index among the menu labels and
/// sprites.
/// </summary>
public enum MainMenuElements
{
	HOW_TO_PLAY = 0,
	HELP = 1,
	NEWS = 2,
	SETTINGS = 3,
	PROFILE = 4,
	RATINGS = 5,
	MARCH = 6,
	RESEARCH = 7,
	CRAFT = 8,
	HERO = 9,
	BLACKLIST = 10,
	BOOKMARKS = 11,
	NAVIGATION = 12,
	TASKS = 13,
	ABOUT_GAME = 14,
	WORKSHOP = 15,
	GOOGLE_SIGN_IN = 16,
	SOCIALS = 17,
	RUNES = 18,
	COUNSELOR = 19,
	THRONE = 20,
	SOCIAL_FB = 21,
	SOCIAL_VK = 22,
	SOCIAL_TWITTER = 23,
	SOCIAL_INSTAGRAM = 24,
	SOCIAL_FORUM = 25,
}
