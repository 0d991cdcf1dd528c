/// <summary>
/// Keeps the count of read and unread news (Game.NewsStatusData) and the news the server sent, and
/// tells when news come or are read.
/// </summary>
public class NewsManager : BaseManager
{
	public NewsManager()
	{
		CoreBase.Server.News.NewsStatus += NewsStatusHandler;
		CoreBase.Server.News.NewsList += NewsListHandler;
		CoreBase.Server.News.NewsRead += NewsReadHandler;
		CoreBase.Server.News.NewsReadAll += NewsReadAllHandler;
	}

	public event EmptyHandler NewsAdd;

	/// <summary>
	/// The news of the last usr.nws.
	/// </summary>
	public System.Collections.Generic.List<NewsData> News { get; private set; }

	public event EmptyHandler ReadedNewsUpdate;

	public event EmptyHandler ReadAll;

	void NewsStatusHandler(NewsStatusData data)
	{
		Game.NewsStatusData = data;
		if (NewsAdd != null)
			NewsAdd();
	}

	void NewsListHandler(System.Collections.Generic.List<NewsData> news)
	{
		News = news;
	}

	void NewsReadHandler(int newsId)
	{
		if (Game.NewsStatusData != null)
			Game.NewsStatusData.ReadNew(newsId);
		if (ReadedNewsUpdate != null)
			ReadedNewsUpdate();
	}

	void NewsReadAllHandler()
	{
		if (Game.NewsStatusData != null)
			Game.NewsStatusData.ReadAll();
		if (ReadAll != null)
			ReadAll();
	}
}
