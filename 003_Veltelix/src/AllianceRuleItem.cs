/*
 * Copies a rule's title and text into bound properties when the row is built. The edit flag comes
 * from the caller, which for AllianceRulesPanel is its CanEdit. Removing only sends the request to
 * the server. The row disappears when AllianceRulesPanel, on AllianceRuleRemoved, asks for the
 * rules again and rebuilds its list.
 */
using Data;
using EZData;

/// <summary>
/// One rule of the alliance: its title and text, and for the leaders the buttons to change or
/// remove it.
/// </summary>
public class AllianceRuleItem : DynamicControl
{
	/// <summary>
	/// Kept for both buttons: editing needs the whole rule, and removing needs only its Id.
	/// </summary>
	private readonly AllianceRuleData _rule;
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<bool> _privateCanEditProperty = new Property<bool>();

	public AllianceRuleItem(AllianceRuleData rule, bool canEdit) : base("AlliancePanel/AllianceRuleItem")
	{
		_rule = rule;
		Title = rule.Title;
		Text = rule.Text;
		CanEdit = canEdit;
	}

	public AllianceRuleData Rule
	{
		get { return _rule; }
	}

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<bool> CanEditProperty { get { return _privateCanEditProperty; } }
	public bool CanEdit { get { return CanEditProperty.GetValue(); } set { CanEditProperty.SetValue(value); } }

	public void EditClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenAllianceChangeRulePanel(_rule);
	}

	public void RemoveClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// Sent without confirmation, and the row stays until the list is rebuilt.
		CoreBase.Server.Alliance.RemoveAllianceRule(_rule.Id);
	}
}
