/*
 * Builds a grid of main-menu buttons, four per row, and sends their clicks to the matching panel
 * or action. CreateControls sets the language flag, then asks GetMenuItems for the visible ids,
 * which depends on that flag. Each id indexes both the localized label list and SPRITES, so those
 * two lists must keep the same order and length (26 entries each). Subclasses supply the row and
 * item spacing. Each button reports its id back through OnClickEvent, which plays a click sound
 * and dispatches on the id cast to MainMenuElements.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class MainMenuBlock : DynamicControl
{
	public MainMenuBlock() : base("MainMenu/MainMenuContent")
	{
	}

	/// <summary>
	/// Called once per row, right after the row layout is created and before its first button.
	/// </summary>
	protected abstract void AddHorizontalSpacing(DynamicControl control);

	/// <summary>
	/// Called only between neighbouring buttons, so a full row of four gets three calls.
	/// </summary>
	protected abstract void AddItemSpacing(DynamicControl control);

	public override Transform ContentTransform
	{
		get
		{
			return base.Find("content");
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Must be set before GetMenuItems runs, because GetMenuItems reads it to choose the
		// language-specific entries.
		this._isRu = (LanguageInitializer.currentLang == "ru");
		List<int> menuItems = this.GetMenuItems();
		List<string> menuLabels = this.GetMenuLabels();
		int count = menuItems.Count;
		int num = 0;
		// Number of full rows; the loop runs once more for the remainder. With the 25 ids
		// GetMenuItems returns, this is 6, giving six rows of four and a seventh row holding 25 %
		// 4 = 1 button.
		int num2 = count / 4;
		for (int i = 0; i < num2 + 1; i++)
		{
			HorizontalLayout horizontalLayout = base.AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Left, "LayoutControl"), -1);
			this.AddHorizontalSpacing(horizontalLayout);
			int num3 = (i != num2) ? 4 : (count % 4);
			for (int j = 0; j < num3; j++)
			{
				// num walks the id list across all rows. The id, not the position, selects the
				// label and sprite, so reordered ids keep their own text and icon.
				int num4 = menuItems[num];
				MainMenuBlockItem control = new MainMenuBlockItem(num4, menuLabels[num4], MainMenuBlock.SPRITES[num4]);
				horizontalLayout.AddChild<MainMenuBlockItem>(control, -1);
				// Every button shares this handler; the id it passes decides what opens.
				control.OnClickEvent += new MainMenuBlockItem.OnClickDel(this.OnClickEvent);
				if (j < num3 - 1)
				{
					this.AddItemSpacing(horizontalLayout);
				}
				num++;
			}
		}
	}

	/// <summary>
	/// Position in this list is the menu id: entry n is the label for id n and must line up with
	/// SPRITES[n].
	/// </summary>
	private List<string> GetMenuLabels()
	{
		List<string> list = new List<string>();
		list.Add(global::Language.Menu_Dialog.HowToPlay);
		list.Add(global::Language.Menu_Dialog.Help);
		list.Add(global::Language.Menu_Dialog.News);
		list.Add(global::Language.Menu_Dialog.Settings);
		list.Add(global::Language.Menu_Dialog.PlayerProfile);
		list.Add(global::Language.Menu_Dialog.Rating);
		list.Add(global::Language.Menu_Dialog.Marches);
		list.Add(global::Language.Menu_Dialog.Research);
		list.Add(global::Language.Menu_Dialog.Craft);
		list.Add(global::Language.Menu_Dialog.Hero);
		list.Add(global::Language.Menu_Dialog.Blacklist);
		list.Add(global::Language.Menu_Dialog.Bookmarks);
		list.Add(global::Language.Menu_Dialog.Navigation);
		list.Add(global::Language.Menu_Dialog.Tasks);
		list.Add(global::Language.Menu_Dialog.AboutGame);
		list.Add(global::Language.Menu_Dialog.Workshop);
		list.Add(global::Language.GooglePlay_Dialog.MenuNameIcon);
		list.Add(global::Language.Menu_Dialog.Account);
		list.Add(global::Language.Menu_Dialog.RuneWorkshop);
		list.Add(global::Language.Menu_Dialog.Shaman);
		list.Add(global::Language.EmperorKingdom.NameKingdom);
		list.Add(global::Language.Menu_Dialog.Facebook);
		list.Add(global::Language.Menu_Dialog.InContact);
		list.Add(global::Language.Menu_Dialog.Twitter);
		list.Add(global::Language.Menu_Dialog.Instagram);
		list.Add(global::Language.Menu_Dialog.Forum);
		return list;
	}

	/// <summary>
	/// Returns the ids to show, in display order: 0 through 20, then three language-dependent ids,
	/// then 25.
	/// </summary>
	private List<int> GetMenuItems()
	{
		List<int> list = new List<int>();
		for (int i = 0; i <= 20; i++)
		{
			list.Add(i);
		}
		// The Russian list shows ids 22, 21, 24 in that order and leaves out 23. Any other
		// language shows 21, 24, 23 and leaves out 22. Either way the list has 25 entries.
		if (this._isRu)
		{
			list.Add(22);
			list.Add(21);
			list.Add(24);
		}
		else
		{
			list.Add(21);
			list.Add(24);
			list.Add(23);
		}
		list.Add(25);
		return list;
	}

	protected void OnClickEvent(int id)
	{
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
		// The id is treated as a MainMenuElements value; ids with no case fall through to default
		// and are only logged.
		switch ((MainMenuElements)id)
		{
		case MainMenuElements.NEWS:
			PanelManager.OpenNews();
			break;
		case MainMenuElements.SETTINGS:
			PanelManager.ShowSettings();
			break;
		case MainMenuElements.BOOKMARKS:
			PanelManager.OpenBookmarksPanel(false, false);
			break;
		case MainMenuElements.BLACKLIST:
			PanelManager.OpenBlackList();
			break;
		case MainMenuElements.ABOUT_GAME:
			PanelManager.OpenAboutGame();
			break;
		case MainMenuElements.HOW_TO_PLAY:
			PanelManager.OpenHowToPlayDialog();
			break;
		case MainMenuElements.PROFILE:
			PanelManager.OpenPlayerProfile();
			break;
		case MainMenuElements.MARCH:
			PanelManager.OpenMarchPanel();
			break;
		case MainMenuElements.RESEARCH:
			PanelManager.OpenResearches(CoreBase.Game.User.CurrentCityId, 0, -1, false, false, 1);
			break;
		case MainMenuElements.CRAFT:
			PanelManager.OpenCraft();
			break;
		case MainMenuElements.NAVIGATION:
			PanelManager.OpenNavigation();
			break;
		case MainMenuElements.TASKS:
			PanelManager.OpenTasksPanel();
			break;
		case MainMenuElements.HERO:
			PanelManager.OpenHeroPanel(1);
			break;
		case MainMenuElements.HELP:
			PanelManager.OpenHelpDialog();
			break;
		case MainMenuElements.RATINGS:
			PanelManager.ShowRatings(0);
			break;
		case MainMenuElements.WORKSHOP:
			PanelManager.OpenJewelry();
			break;
		case MainMenuElements.GOOGLE_SIGN_IN:
			PanelManager.OpenGoogleSignIn();
			break;
		case MainMenuElements.SOCIALS:
			PanelManager.OpenSocialPanel();
			break;
		case MainMenuElements.RUNES:
			PanelManager.OpenRuneShop();
			break;
		case MainMenuElements.COUNSELOR:
			PanelManager.OpenCounselorPlace();
			break;
		case MainMenuElements.THRONE:
			CoreBase.Game.KingdomManager.NavigateToLocation(DataHelper.ThroneKingdomPoint, false, default(Vector2));
			break;
		case MainMenuElements.SOCIAL_FB:
			Application.OpenURL(global::Language.Message.Link_Facebook);
			break;
		case MainMenuElements.SOCIAL_VK:
			Application.OpenURL(global::Language.Message.Link_InContact);
			break;
		case MainMenuElements.SOCIAL_TWITTER:
			Application.OpenURL(global::Language.Message.Link_Twitter);
			break;
		case MainMenuElements.SOCIAL_INSTAGRAM:
			Application.OpenURL(global::Language.Message.Link_Instagram);
			break;
		case MainMenuElements.SOCIAL_FORUM:
			Application.OpenURL(global::Language.Message.Link_Forum);
			break;
		default:
			Debug.Log(id);
			break;
		}
	}

	/// <summary>
	/// Closes every open panel first, then makes the master view visible.
	/// </summary>
	public void Master()
	{
		PanelManager.CloseAll(true);
		Ngui.gui.Master.Visible = true;
	}

	private bool _isRu;

	/// <summary>
	/// Sprite names indexed by menu id, in the same order as GetMenuLabels; MainMenuBlockItem loads
	/// each one from the MainMenu resource folder.
	/// </summary>
	protected static readonly string[] SPRITES = new string[]
	{
		"mainMenu_how_to_play",
		"mainMenu_pomosh",
		"mainMenu_news",
		"mainMenu_settings",
		"mainMenu_user_profile",
		"mainMenu_rating",
		"mainMenu_movement",
		"mainMenu_investigations",
		"mainMenu_kuznica",
		"mainMenu_hero",
		"mainMenu_chernii_spisok",
		"mainMenu_landmarks",
		"mainMenu_navigator",
		"mainMenu_tasks",
		"mainMenu_ob_igre",
		"mainMenu_workshop",
		"mainMenu_googlePlayServices",
		"mainMenu_accounts",
		"mainMenu_runes_workshop",
		"mainMenu_counselor",
		"mainMenu_kingdom_emperor",
		"fb",
		"vk",
		"tw",
		"ig",
		"forum"
	};
}
