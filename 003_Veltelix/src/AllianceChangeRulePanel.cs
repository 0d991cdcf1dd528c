/*
 * Edits one alliance rule. Title and Text start from the "rule" in the panel data, or empty when
 * there is none. SaveClick sends them either as an update of that rule, keeping its id and
 * position, or as a new rule at the "position" value, and then closes the panel.
 */
using Data;
using EZData;

/// <summary>
/// Writing a rule of the alliance: changes the "rule" of the panel data, or adds a new rule at
/// "position".
/// </summary>
public class AllianceChangeRulePanel : CompactDialog
{
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var rule = Data.Get<AllianceRuleData>("rule");
		Title = rule != null ? rule.Title : string.Empty;
		Text = rule != null ? rule.Text : string.Empty;
		AddCompactControl(AddChild(new DialogCaptionControl(Language.Alliance_PlayerIn_Dialog.MenuOfClan, null, 570)));
		AddCompactControl(AddChild(new DynamicControl("AlliancePanel/AllianceChangeRuleBlock")));
	}

	public void SaveClick()
	{
		// Title and text are both required; otherwise nothing is sent and the panel stays open.
		if (string.IsNullOrEmpty(Title) || string.IsNullOrEmpty(Text))
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		// The rule is read again from the panel data to choose between update and add. A null rule
		// means a new rule, and only then is "position" used.
		var rule = Data.Get<AllianceRuleData>("rule");
		if (rule != null)
		{
			CoreBase.Server.Alliance.UpdateAllianceRule(rule.Id, rule.Position, Title, Text);
		}
		else
		{
			CoreBase.Server.Alliance.AddAllianceRule(Data.Get<int>("position"), Title, Text);
		}
		PanelManager.Back();
	}

	public void CancelClick()
	{
		PanelManager.Back();
	}
}
