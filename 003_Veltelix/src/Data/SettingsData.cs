/*
 * Holds the player's settings from server JSON: a tutorial flag and two favourites lists of
 * integer ids, one for boost items and one for aces. When a favourites key is missing, its getter
 * stores an empty FavoritesData under that key on first read. The Get methods turn each stored id
 * into its game dictionary entry in stored order, skipping ids the dictionary lacks.
 */
using System.Collections.Generic;
using DictionaryInfo;
using SimpleJson;

namespace Data
{
	public class SettingsData : BaseData
	{
		public SettingsData(JSONNode data) : base(data) {}

		public bool SharingTutorialShowed
		{
			get
			{
				return GetCachedBool("sts");
			}
			set
			{
				SetCached("sts", value);
			}
		}

		public FavoritesData FavoritesBoostItems
		{
			get
			{
				// The empty list is stored, not just returned, so later reads and additions work
				// on the same cached object.
				return GetCached<FavoritesData>("fbi") ?? SetCached("fbi", new FavoritesData(new JSONArray()));
			}
		}

		public List<DictionaryInfo.Item> GetFavoriteItems()
		{
			var itemsList = new List<DictionaryInfo.Item>();

			foreach (int itemId in FavoritesBoostItems)
			{
				DictionaryInfo.Item item;

				if (CoreBase.Game.Dictionary.Items.TryGetValue(itemId, out item))
				{
					itemsList.Add(item);
				}
			}

			return itemsList;
		}

		public FavoritesData FavoritesAces
		{
			get
			{
				return GetCached<FavoritesData>("fa") ?? SetCached("fa", new FavoritesData(new JSONArray()));
			}
		}

		/// <summary>
		/// Ids with no entry in the aces dictionary are left out, so the result can be shorter than
		/// FavoritesAces. GetFavoriteAces below does the same lookup.
		/// </summary>
		public List<DictionaryInfo.Ace> GetAvailableFavoriteAces()
		{
			var acesList = new List<DictionaryInfo.Ace>();

			foreach (int aceId in FavoritesAces)
			{
				DictionaryInfo.Ace aceItem;

				if (CoreBase.Game.Dictionary.Aces.TryGetValue(aceId, out aceItem))
				{
					acesList.Add(aceItem);
				}
			}

			return acesList;
		}

		public List<DictionaryInfo.Ace> GetFavoriteAces()
		{
			var acesList = new List<DictionaryInfo.Ace>();

			foreach (int aceId in FavoritesAces)
			{
				DictionaryInfo.Ace aceItem;

				if (CoreBase.Game.Dictionary.Aces.TryGetValue(aceId, out aceItem))
				{
					acesList.Add(aceItem);
				}
			}

			return acesList;
		}
	}
}
