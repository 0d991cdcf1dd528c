/// <summary>
/// The text of an info dialog ("text" of the panel data; the gold mine's text without one).
/// </summary>
public class TextInfoContent : WorldLocationTextBlock
{
	public TextInfoContent() : base(null, "Common/TextInfoContent")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		string text = Data != null ? Data.Get<string>("text") : null;
		Text = string.IsNullOrEmpty(text) ? Language.Locations_Dialog.InfoGoldOfGodsMine_Text : text;
	}
}
