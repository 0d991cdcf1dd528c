using Braredex.Vikings.Server.API;
using EZData;

/// <summary>
/// The ratings: a tab of players and one of clans (PanelData "tabIndex" picks one), the players
/// listing the rows of the category chosen in its dialog, the clans their power, both of the
/// period chosen in its dialog, best first.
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

	public RatingType Type { get; private set; }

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
		_tabs.SetSelectedIndex(Data.Get<int>("tabIndex"), false);
		CoreBase.Server.Ratings.RatingsReceived += RatingsReceivedHandler;
		Type = RatingType.PowerUser;
		SetPeriod(RatingPeriodType.Current);
	}

	public override void Clean()
	{
		CoreBase.Server.Ratings.RatingsReceived -= RatingsReceivedHandler;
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
		TypeText = LanguageHelper.GetRatingType(type);
		CoreBase.Server.Ratings.RequestRatings(type, Period, 0, PageSize);
	}

	private void SetPeriod(RatingPeriodType period)
	{
		Period = period;
		PeriodText = LanguageHelper.GetRatingPeriod(period);
		SetType(Type);
		CoreBase.Server.Ratings.RequestRatings(RatingType.PowerAlliance, Period, 0, PageSize);
	}

	/// <summary>
	/// The clans' power fills the clans' tab, the other types the players' tab: a row a player or
	/// clan, with its place and rating.
	/// </summary>
	private void RatingsReceivedHandler(Data.RatingsEventData data)
	{
		bool clans = data.Type == RatingType.PowerAlliance;
		if ((!clans && data.Type != Type) || data.Period != Period)
			return;
		Scroll list = clans ? _clans : _players;
		list.CleanChilds();
		foreach (Data.RatingsData row in data.List)
		{
			string name = clans ? row.User.Alliance.Name : DataHelper.GetUserName(row.User);
			list.AddChild(new MessageBlock(string.Format("{0}. {1} {2}", row.Place, name, row.Rating)));
		}
	}

	public void TypeClick()
	{
		PanelManager.ShowRatingTypeDialog(Type, SetType);
	}

	public void PeriodClick()
	{
		PanelManager.ShowRatingPeriodDialog(Period, SetPeriod);
	}
}
