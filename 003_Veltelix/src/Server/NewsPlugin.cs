namespace Server
{
	/// <summary>
	/// Client connector for the news. Its events keep the names declared in GamePlugin: usr.nws
	/// brings the count of news and of unread ones and the news themselves (nws), act.nws the id of
	/// a news read, usr.rns marks the news before it read.
	/// </summary>
	public class NewsPlugin : BasePlugin
	{
		#region Constructors
		public NewsPlugin(ServerController server)
		{
			server.AddServerEventListener(GamePlugin.SHOW_NEWS, NewsStatusHandler);
			server.AddServerEventListener(GamePlugin.NEWS_READ, NewsReadHandler);
			server.AddServerEventListener(GamePlugin.NEWS_READ_IDS_BEFORE, NewsReadAllHandler);
		}
		#endregion


		#region Events
		public event ParameterHandler<NewsStatusData> NewsStatus;

		public event ParameterHandler<System.Collections.Generic.List<NewsData>> NewsList;

		public event ParameterHandler<int> NewsRead;

		public event EmptyHandler NewsReadAll;
		#endregion


		#region Methods
		/// <summary>
		/// Tells the server the news was read; its answer (act.nws with the id) lowers the unread count.
		/// </summary>
		public void ReadNews(int newsId)
		{
			SendAndWait(RequestBuilder.Build(GamePlugin.NEWS_READ).AddParam("nid", newsId));
		}
		#endregion

		#region Handlers
		private void NewsStatusHandler(SocketEventData data)
		{
			if (NewsStatus != null)
				NewsStatus(new NewsStatusData(data.Data));
			if (NewsList == null)
				return;
			var list = new System.Collections.Generic.List<NewsData>();
			SimpleJson.JSONArray news = data.GetArray("nws");
			if (news != null)
			{
				foreach (SimpleJson.JSONNode node in news)
					list.Add(new NewsData(node));
			}
			NewsList(list);
		}

		private void NewsReadHandler(SocketEventData data)
		{
			if (NewsRead != null)
				NewsRead(data.GetInt("nid"));
		}

		private void NewsReadAllHandler(SocketEventData data)
		{
			if (NewsReadAll != null)
				NewsReadAll();
		}
		#endregion
	}
}
