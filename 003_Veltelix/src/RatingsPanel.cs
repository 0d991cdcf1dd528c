using Braredex.Vikings.Server.API;
using EZData;

/// <summary>
/// The ratings: a tab of players and one of clans (PanelData "tabIndex" picks one), each showing
/// the category and the period chosen in their dialogs.
/// </summary>
public class RatingsPanel : CaptionPanel
{
	private TabControl _tabs;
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
		_tabs.AddTab(new DynamicControl("EmptyControl"), TabButtonIcons.Rating).Text = Language.Ranking_Dialog.Tab_Jarls;
		_tabs.AddTab(new DynamicControl("EmptyControl"), TabButtonIcons.ClanRating).Text = Language.Ranking_Dialog.Tab_Clans;
		_tabs.SetSelectedIndex(Data.Get<int>("tabIndex"), false);
		SetType(RatingType.PowerUser);
		SetPeriod(RatingPeriodType.Current);
	}

	private void SetType(RatingType type)
	{
		Type = type;
		TypeText = LanguageHelper.GetRatingType(type);
	}

	private void SetPeriod(RatingPeriodType period)
	{
		Period = period;
		PeriodText = LanguageHelper.GetRatingPeriod(period);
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
