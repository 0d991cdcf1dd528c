/*
 * Holds the bound fields of a clan being founded and asks the server whether the typed name and
 * tag are free. CreateControls presets the language to the current one and subscribes to the
 * alliance controller's NameChecked and TagChecked events. Clean removes both handlers before the
 * base cleanup, so the two calls must stay paired. The check clicks send a request only for
 * non-empty text, and the answers land in NameFree and TagFree. CreateAllianceConfirmBlock reads
 * AllianceName, Tag, Crest, Description and Language from here when the clan is created.
 */
using EZData;

/// <summary>
/// The choices of a new clan: name, tag, description, language and emblem. The names and tags
/// typed are checked with the server.
/// </summary>
public class CreateAllianceMenuControl : DynamicControl
{
	private readonly Property<string> _privateAllianceNameProperty = new Property<string>();
	private readonly Property<string> _privateTagProperty = new Property<string>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateLanguageProperty = new Property<string>();
	private readonly Property<string> _privateCrestProperty = new Property<string>();
	private readonly Property<bool> _privateNameFreeProperty = new Property<bool>();
	private readonly Property<bool> _privateTagFreeProperty = new Property<bool>();

	public CreateAllianceMenuControl() : base("AlliancePanel/CreateAllianceMenuControl")
	{
	}

	public Property<string> AllianceNameProperty { get { return _privateAllianceNameProperty; } }
	/// <summary>
	/// The confirm block refuses to create a clan while this or Tag is null or empty.
	/// </summary>
	public string AllianceName { get { return AllianceNameProperty.GetValue(); } set { AllianceNameProperty.SetValue(value); } }

	public Property<string> TagProperty { get { return _privateTagProperty; } }
	public string Tag { get { return TagProperty.GetValue(); } set { TagProperty.SetValue(value); } }

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	/// <summary>The clan's language, as a locale code.</summary>
	public Property<string> LanguageProperty { get { return _privateLanguageProperty; } }
	public string Language { get { return LanguageProperty.GetValue(); } set { LanguageProperty.SetValue(value); } }

	/// <summary>The clan's emblem, in the form DataHelper.InitAllianceCrest reads.</summary>
	public Property<string> CrestProperty { get { return _privateCrestProperty; } }
	public string Crest { get { return CrestProperty.GetValue(); } set { CrestProperty.SetValue(value); } }

	public Property<bool> NameFreeProperty { get { return _privateNameFreeProperty; } }
	public bool NameFree { get { return NameFreeProperty.GetValue(); } set { NameFreeProperty.SetValue(value); } }

	public Property<bool> TagFreeProperty { get { return _privateTagFreeProperty; } }
	public bool TagFree { get { return TagFreeProperty.GetValue(); } set { TagFreeProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// A new clan speaks the player's language, the one the clan list filters by first.
		Language = LanguageInitializer.currentLang;
		// Every answer raised by these events is taken, whether or not this control sent the
		// request.
		CoreBase.Server.Alliance.NameChecked += NameCheckedHandler;
		CoreBase.Server.Alliance.TagChecked += TagCheckedHandler;
	}

	public override void Clean()
	{
		// Without this step, the server controller, created once per run, would keep calling a
		// cleaned control.
		CoreBase.Server.Alliance.NameChecked -= NameCheckedHandler;
		CoreBase.Server.Alliance.TagChecked -= TagCheckedHandler;
		base.Clean();
	}

	public void CheckNameClick()
	{
		// Empty names are not sent, and NameFree keeps its last answer.
		if (!string.IsNullOrEmpty(AllianceName))
		{
			CoreBase.Server.Alliance.CheckName(AllianceName);
		}
	}

	public void CheckTagClick()
	{
		// As with the name, an empty tag sends nothing and TagFree stays as it was.
		if (!string.IsNullOrEmpty(Tag))
		{
			CoreBase.Server.Alliance.CheckTag(Tag);
		}
	}

	/// <summary>
	/// Copies the server's answer into the bound flag. Editing AllianceName afterwards does not
	/// reset it.
	/// </summary>
	private void NameCheckedHandler(bool free)
	{
		NameFree = free;
	}

	private void TagCheckedHandler(bool free)
	{
		TagFree = free;
	}
}
