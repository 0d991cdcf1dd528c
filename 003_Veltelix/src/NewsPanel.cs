using System.Collections.Generic;

/// <summary>
/// The news of the main menu, newest first (PanelData "news", a list of NewsData), each with its
/// caption, short and full text, the unread ones told to the server as read; with none it says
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
			scroll.AddChild(new MessageBlock(item.Caption + "\n" + item.ShortDescription + "\n" + item.FullDescription));
			// A news shown is read: the server is told once.
			if (!item.Readed)
			{
				item.Readed = true;
				CoreBase.Server.News.ReadNews(item.Id);
			}
		}
	}
}
