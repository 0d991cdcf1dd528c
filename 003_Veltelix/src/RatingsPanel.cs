/*
 * Shows two rating lists in tabs, players and clans. CreateControls builds the tabs, subscribes to
 * the server's two rating events and ends with SetPeriod, which requests both lists. Each reply
 * fills its list only when it matches the category and period chosen now. Clean removes both
 * subscriptions. Type and ClansType must be set before SetPeriod runs, because it requests both
 * lists with them.
 */
using Braredex.Vikings.Server.API;
using EZData;

/// <summary>
/// The ratings: a tab of players and one of clans (PanelData "tabIndex" picks one), each listing
/// the rows of the category chosen in its tab's dialog (the clans' power is their own), both of
/// the period chosen in its dialog, best first.
/// </summary>
public class RatingsPanel : CaptionPanel
{
	/// <summary>
	/// The rows asked for at once.
	/// </summary>
	public const int PageSize = 100;

	private TabControl _tabs;
	private Scroll _players;
	private Scroll _clans;
	private readonly Property<string> _privateTypeTextProperty = new Property<string>();
	private readonly Property<string> _privatePeriodTextProperty = new Property<string>();

	/// <summary>
	/// The players' category.
	/// </summary>
	public RatingType Type { get; private set; }

	/// <summary>
	/// The clans' category.
	/// </summary>
	public RatingType ClansType { get; private set; }

	private bool ClansShown
	{
		// Index 1 is the clans tab because AddList adds the players' tab first and the clans' tab
		// second.
		get { return _tabs.SelectedIndex == 1; }
	}

	public RatingPeriodType Period { get; private set; }

	public Property<string> TypeTextProperty { get { return _privateTypeTextProperty; } }

	public string TypeText
	{
		get { return TypeTextProperty.GetValue(); }
		set { TypeTextProperty.SetValue(value); }
	}

	public Property<string> PeriodTextProperty { get { return _privatePeriodTextProperty; } }

	public string PeriodText
	{
		get { return PeriodTextProperty.GetValue(); }
		set { PeriodTextProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Ranking_Dialog.Win_Name;
		_tabs = AddChild(new TabControl());
		_players = AddList(TabButtonIcons.Rating, Language.Ranking_Dialog.Tab_Jarls);
		_clans = AddList(TabButtonIcons.ClanRating, Language.Ranking_Dialog.Tab_Clans);
		// The tab is selected before Changed is subscribed, so this does not call UpdateTypeText.
		// The text is set later, through SetPeriod and then SetType.
		_tabs.SetSelectedIndex(Data.Get<int>("tabIndex"), false);
		_tabs.Changed += UpdateTypeText;
		CoreBase.Server.Ratings.RatingsReceived += RatingsReceivedHandler;
		CoreBase.Server.Ratings.AllianceRatingsReceived += AllianceRatingsReceivedHandler;
		Type = RatingType.PowerUser;
		ClansType = RatingType.PowerAlliance;
		SetPeriod(RatingPeriodType.Current);
	}

	public override void Clean()
	{
		CoreBase.Server.Ratings.RatingsReceived -= RatingsReceivedHandler;
		CoreBase.Server.Ratings.AllianceRatingsReceived -= AllianceRatingsReceivedHandler;
		base.Clean();
	}

	private Scroll AddList(string icon, string caption)
	{
		var content = new DynamicControl("EmptyControl");
		_tabs.AddTab(content, icon).Text = caption;
		return content.AddChild(new Scroll());
	}

	private void SetType(RatingType type)
	{
		Type = type;
		UpdateTypeText();
		// Asks for the first page, rows 0 to PageSize. The last flag is false here and true in
		// SetClansType, the clans' request.
		CoreBase.Server.Ratings.RequestRatings(type, Period, 0, PageSize, false);
	}

	private void SetClansType(RatingType type)
	{
		ClansType = type;
		UpdateTypeText();
		CoreBase.Server.Ratings.RequestRatings(ClansType, Period, 0, PageSize, true);
	}

	private void UpdateTypeText()
	{
		// The text follows the shown tab, so a tab change and both type setters refresh it.
		TypeText = LanguageHelper.GetRatingType(ClansShown ? ClansType : Type);
	}

	private void SetPeriod(RatingPeriodType period)
	{
		Period = period;
		PeriodText = LanguageHelper.GetRatingPeriod(period);
		// A new period requests both lists again, so the two tabs always show the same period.
		SetType(Type);
		SetClansType(ClansType);
	}

	private void RatingsReceivedHandler(Data.RatingsEventData data)
	{
		// Drops replies for a category or period that is no longer chosen, such as a late reply
		// after the type changed.
		if (data.Type == Type && data.Period == Period)
			Fill(_players, data, false);
	}

	private void AllianceRatingsReceivedHandler(Data.RatingsEventData data)
	{
		if (data.Type == ClansType && data.Period == Period)
			Fill(_clans, data, true);
	}

	/// <summary>
	/// A row a player or clan, with its place and rating.
	/// </summary>
	private void Fill(Scroll list, Data.RatingsEventData data, bool clans)
	{
		// The list is cleared first, so each reply replaces the rows instead of adding to them.
		list.CleanChilds();
		foreach (Data.RatingsData row in data.List)
		{
			string name = clans ? row.User.Alliance.Name : DataHelper.GetUserName(row.User);
			// For example, place 3, name Erik and rating 5000 give "3. Erik 5000".
			list.AddChild(new MessageBlock(string.Format("{0}. {1} {2}", row.Place, name, row.Rating)));
		}
	}

	public void TypeClick()
	{
		// The type dialog edits the category of the tab that is shown now.
		if (ClansShown)
			PanelManager.ShowRatingTypeDialog(ClansType, SetClansType, true);
		else
			PanelManager.ShowRatingTypeDialog(Type, SetType);
	}

	public void PeriodClick()
	{
		PanelManager.ShowRatingPeriodDialog(Period, SetPeriod);
	}
}
