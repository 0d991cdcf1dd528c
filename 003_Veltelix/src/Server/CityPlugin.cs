using Data;

namespace Server
{
	/// <summary>
	/// Client connector for the user's cities: name, skin, position, resources, the phantom city of
	/// a competition, and moving a city within or between kingdoms.
	/// </summary>
	public class CityPlugin : BasePlugin
	{
		#region Commands
		public const string CITY_UPDATE = "cty.upd";
		public const string CITY_RESOURCE_CHANGED = "rss.upd";
		public const string CITY_RESOURCE_ANIMATED = "rss.anm";
		public const string CITY_PHANTOM_UPDATE = "phn.upd";
		public const string CITY_PHANTOM_DELETE = "phn.del";
		public const string GOLD_ANIMATION = "gld.anm";
		public const string CITY_REPLACE = "act.ctr";
		public const string CITY_REPLACE_KINGDOM = "act.ctk";
		public const string CITY_REPLACE_KINGDOM_BATTLE = "act.ctb";
		public const string CITY_RETURN_KINGDOM_BATTLE = "act.crb";
		public const string ELDER_TELEPORT_USE = "act.etu";
		public const string ELDER_TELEPORT_ITEMS_COUNT = "act.etc";
		public const string CITY_RENAME = "act.ctn";
		#endregion


		#region Constructors
		public CityPlugin(ServerController server)
		{
			server.AddServerEventListener(CITY_UPDATE, CityUpdateHandler);
			server.AddServerEventListener(CITY_RESOURCE_CHANGED, CityResourceChangedHandler);
			server.AddServerEventListener(CITY_RESOURCE_ANIMATED, CityResourceAnimatedChangedHandler);
			server.AddServerEventListener(CITY_PHANTOM_UPDATE, CityPhantomUpdateHandler);
			server.AddServerEventListener(CITY_PHANTOM_DELETE, CityPhantomDeleteHandler);
			server.AddServerEventListener(GOLD_ANIMATION, GoldAnimationHandler);
			server.AddServerEventListener(ItemPlugin.SKINS_UPDATE, CityBoostSkinUpdateHandler);
			// The count of teleport items comes back in the acknowledgement itself.
			server.AddServerEventListener(ELDER_TELEPORT_ITEMS_COUNT, NeededItemsCountHandler);
		}
		#endregion


		#region Events
		public event Parameter2Handler<int, string> CityNameChanged;

		public event Parameter2Handler<int, int> CitySkinChanged;

		public event Parameter2Handler<int, Point> CityPositionChanged;

		/// <summary>
		/// The city's skin (cty.csu: the skin "sid" and its time), or null when it has none.
		/// </summary>
		public event Parameter2Handler<int, CityBoostSkinData> CityBoostSkinChanged;

		public event ParameterHandler<CityResourceEventData> CityResourceChanged;

		public event ParameterHandler<CityResourceAnimatedEventData> CityResourceAnimatedChanged;

		/// <summary>
		/// Raised with null when the phantom city is removed.
		/// </summary>
		public event ParameterHandler<CityPhantomData> CityPhantomChanged;

		public event Parameter2Handler<long, bool> GoldAnimationChanged;

		public event ParameterHandler<int> NeededElderTeleportItemsCountChanged;
		#endregion


		#region Methods
		/// <summary>
		/// Moves the city within its kingdom; buy asks the server to buy the teleport item.
		/// </summary>
		public void ReplaceCity(int cityId, int x, int y, bool buy, bool removeShield)
		{
			SendAndWait(RequestBuilder.Build(CITY_REPLACE)
				.AddParam("cid", cityId)
				.AddParam("x", x)
				.AddParam("y", y)
				.AddParam("m", buy)
				.AddParam("rs", removeShield));
		}

		/// <summary>
		/// Renames the city with the rename item, or buys the item on the way (money); the new name
		/// comes back in the city update.
		/// </summary>
		public void RenameCity(int cityId, string name, bool money)
		{
			SendAndWait(RequestBuilder.Build(CITY_RENAME)
				.AddParam("cid", cityId)
				.AddParam("n", name)
				.AddParam("m", money));
		}

		public void ReplaceKingdomCity(int cityId, int x, int y, int kingdomId)
		{
			SendAndWait(RequestBuilder.Build(CITY_REPLACE_KINGDOM)
				.AddParam("cid", cityId)
				.AddParam("x", x)
				.AddParam("y", y)
				.AddParam("kid", kingdomId));
		}

		public void ReplaceKingdomCityBattle(int cityId, int x, int y, int kingdomId, int competitionId, bool buy, bool removeShield)
		{
			SendAndWait(RequestBuilder.Build(CITY_REPLACE_KINGDOM_BATTLE)
				.AddParam("cid", cityId)
				.AddParam("x", x)
				.AddParam("y", y)
				.AddParam("kid", kingdomId)
				.AddParam("tid", competitionId)
				.AddParam("m", buy)
				.AddParam("rs", removeShield));
		}

		public void ReturnKingdomCityBattle(int cityId, bool buy = false)
		{
			SendAndWait(RequestBuilder.Build(CITY_RETURN_KINGDOM_BATTLE)
				.AddParam("cid", cityId)
				.AddParam("m", buy));
		}

		public void UseElderTeleport(int kingdomId, int x, int y)
		{
			SendAndWait(RequestBuilder.Build(ELDER_TELEPORT_USE)
				.AddParam("kid", kingdomId)
				.AddParam("x", x)
				.AddParam("y", y));
		}

		public void RequestNeededItemsCount(int kingdomId)
		{
			SendAndWait(RequestBuilder.Build(ELDER_TELEPORT_ITEMS_COUNT)
				.AddParam("kid", kingdomId));
		}
		#endregion


		#region Handlers
		/// <summary>
		/// One city event carries whichever of name ("n"), skin ("sid") and position ("x", "y",
		/// "kid") changed; each present part raises its own event.
		/// </summary>
		private void CityUpdateHandler(SocketEventData data)
		{
			int cityId = data.GetInt("cid");

			if (data.Data.ContainsKey("n") && CityNameChanged != null)
				CityNameChanged(cityId, data.GetString("n"));

			if (data.Data.ContainsKey("sid") && CitySkinChanged != null)
				CitySkinChanged(cityId, data.GetInt("sid"));

			if (data.Data.ContainsKey("x") && CityPositionChanged != null)
				CityPositionChanged(cityId, new Point(data.GetInt("x"), data.GetInt("y"), data.GetInt("kid")));
		}

		private void CityBoostSkinUpdateHandler(SocketEventData data)
		{
			if (CityBoostSkinChanged != null)
				CityBoostSkinChanged(data.GetInt("cid"), data.GetInt("sid") > 0 ? new CityBoostSkinData(data.Data, data.ReceiveTime) : null);
		}

		private void CityResourceChangedHandler(SocketEventData data)
		{
			if (CityResourceChanged != null)
				CityResourceChanged(new CityResourceEventData(data));
		}

		private void CityResourceAnimatedChangedHandler(SocketEventData data)
		{
			if (CityResourceAnimatedChanged != null)
				CityResourceAnimatedChanged(new CityResourceAnimatedEventData(data));
		}

		private void CityPhantomUpdateHandler(SocketEventData data)
		{
			if (CityPhantomChanged != null)
				CityPhantomChanged(new CityPhantomData(data.Data["phn"]));
		}

		private void CityPhantomDeleteHandler(SocketEventData data)
		{
			if (CityPhantomChanged != null)
				CityPhantomChanged(null);
		}

		private void GoldAnimationHandler(SocketEventData data)
		{
			if (GoldAnimationChanged != null)
				GoldAnimationChanged(data.GetLong("v"), data.GetBool("a"));
		}

		private void NeededItemsCountHandler(SocketEventData data)
		{
			if (NeededElderTeleportItemsCountChanged != null)
				NeededElderTeleportItemsCountChanged(data.GetInt("c"));
		}
		#endregion
	}
}
