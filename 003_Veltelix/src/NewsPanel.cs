using System.Collections.Generic;

/// <summary>
/// The news of the main menu, newest first (PanelData "news", a list of NewsData); with none it says
/// there is no news.
/// </summary>
public class NewsPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.News.Win_Name;
		var scroll = AddChild(new Scroll());
		var news = Data != null ? Data.Get<List<NewsData>>("news") : null;
		if (news == null || news.Count == 0)
		{
			scroll.AddChild(new MessageBlock(Language.News.NoNews));
			return;
		}
		var sorted = new List<NewsData>(news);
		sorted.Sort();
		foreach (NewsData item in sorted)
		{
			scroll.AddChild(new MessageBlock(item.Caption + "\n" + item.ShortDescription));
		}
	}
}
