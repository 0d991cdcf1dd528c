/*
 * Shows one news item taken from the "NewsData" panel data at creation: its caption and full
 * description go into a single text in a message block on a modal background, and OK sets the
 * item's Readed flag and goes back.
 */
using EZData;

/// <summary>
/// Breaking news shown over the game (PanelData "NewsData"): its title and full text; OK closes it.
/// </summary>
public class UrgentNewsDialog : CompactDialog
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public UrgentNewsDialog() : base("EmptyDialogWithShading")
	{
	}

	public NewsData News { get; private set; }

	public Property<string> TextProperty { get { return _privateTextProperty; } }

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		News = Data.Get<NewsData>("NewsData");
		AddCompactControl(AddChild(new DialogCaptionControl(Language.News.BreakingNews)));
		var bg = AddChild(new ModalBackground());
		// Caption on the first line, full description below it; set through TextProperty so that
		// bound views see it.
		Text = News.Caption + "\n" + News.FullDescription;
		AddCompactControl(bg.AddChild(new MessageBlock(Text)));
	}

	public void OkClick()
	{
		News.Readed = true;
		PanelManager.Back();
	}
}
