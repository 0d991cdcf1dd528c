using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// Keeps the marches of the player's cities, their troops standing in other places
/// (reinforcements), the troops of others standing in the player's cities (defence) and the
/// marches of others heading for the player; answers whether a march may go out.
/// </summary>
public class MarchManager : BaseManager
{
	public MarchManager()
	{
		CoreBase.Server.March.QueueChanged += QueueChangedHandler;
		CoreBase.Server.March.ReinforceChanged += ReinforceChangedHandler;
		CoreBase.Server.March.ForeignMarchChanged += ForeignMarchChangedHandler;
	}

	public event Parameter3Handler<UpdateTypes, int, List<string>> QueueChanged;

	public event Parameter3Handler<UpdateTypes, int, List<string>> ReinforceChanged;

	public event Parameter3Handler<UpdateTypes, int, List<string>> DefenceChanged;

	public event Parameter2Handler<UpdateTypes, List<string>> ForeignMarchChanged;

	/// <summary>
	/// A city sends no more marches at once than DataHelper.GetMaxMarch allows; at the limit an
	/// alert is shown and false returned.
	/// </summary>
	public static bool CanSendMarch(int cityId, bool attack = false, bool breaksPeaceTreaty = false)
	{
		int max = DataHelper.GetMaxMarch(cityId);
		if (GetCity(cityId).March.Count >= max)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Common.Maximum + ": " + max,
				PanelManager.Back, Language.Common.Close);
			return false;
		}
		return true;
	}

	/// <summary>
	/// A place under an attack protection shield cannot be attacked or spied on: an alert is shown
	/// and false returned.
	/// </summary>
	public static bool CanAttackCity(LocationData location)
	{
		if (location == null)
			return false;
		if (location.Boosts != null && location.Boosts.ContainsKey(BoostType.AttackProtectionInhour2))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Locations_Dialog.OtherPlayerCityActiveShield,
				PanelManager.Back, Language.Common.Close);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Whether the city already has a march out that created an assault.
	/// </summary>
	public static bool IsAssaultCreatorMarchExist(int cityId)
	{
		foreach (var pair in GetCity(cityId).March)
		{
			if (pair.Value.Type == MarchType.AssaultCreator || pair.Value.Type == MarchType.AssaultCreatorAttack)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Calls the city's troops standing in another place back home.
	/// </summary>
	public static void ReturnReinforce(int cityId, string reinforceKey, EmptyHandler sent)
	{
		CoreBase.Server.March.Return(cityId, reinforceKey);
		if (sent != null)
			sent();
	}

	public static void CancelMarch(MarchBaseData march)
	{
		if (march == null)
			return;
		PanelManager.OpenCancelMarchDialog(march);
	}

	void QueueChangedHandler(UpdateTypes type, MarchEventData data)
	{
		var city = GetCity(data.CityId);
		var list = new List<string>();
		if (type == UpdateTypes.Refresh)
			city.March.Clear();

		foreach (var item in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
				case UpdateTypes.Refresh:
					city.March[item.Key] = item;
					AddTimer(item);
					break;
				case UpdateTypes.Update:
					if (city.March.ContainsKey(item.Key))
						city.March[item.Key].Update(item);
					else
					{
						city.March[item.Key] = item;
						AddTimer(item);
					}
					break;
				case UpdateTypes.Remove:
					if (city.March.ContainsKey(item.Key))
					{
						RemoveTimer(city.March[item.Key]);
						city.March.Remove(item.Key);
					}
					break;
			}
			list.Add(item.Key);
		}

		if (QueueChanged != null)
			QueueChanged(type, city.Id, list);
	}

	/// <summary>
	/// The reinforcement events ("rnf": own troops elsewhere, "def": others' troops here).
	/// </summary>
	void ReinforceChangedHandler(UpdateTypes type, ReinforceEventData data)
	{
		var city = GetCity(data.CityId);
		var reinforce = new List<string>();
		var defence = new List<string>();
		foreach (var item in data.List)
		{
			var target = item.IsReinforce ? city.ReinforceMarch : city.DefenceMarch;
			if (type == UpdateTypes.Remove)
				target.Remove(item.Key);
			else
				target[item.Key] = item;
			(item.IsReinforce ? reinforce : defence).Add(item.Key);
		}

		if (reinforce.Count > 0 && ReinforceChanged != null)
			ReinforceChanged(type, city.Id, reinforce);
		if (defence.Count > 0 && DefenceChanged != null)
			DefenceChanged(type, city.Id, defence);
	}

	/// <summary>
	/// The marches of others heading for the player's cities.
	/// </summary>
	void ForeignMarchChangedHandler(UpdateTypes type, ForeignMarchEventData data)
	{
		var list = new List<string>();
		foreach (var item in data.List)
		{
			var city = GetCity(item.CityId);
			if (type == UpdateTypes.Remove)
			{
				if (city.ForeignMarch.ContainsKey(item.Key))
					RemoveTimer(city.ForeignMarch[item.Key]);
				city.ForeignMarch.Remove(item.Key);
			}
			else
			{
				city.ForeignMarch[item.Key] = item;
				AddTimer(item);
			}
			list.Add(item.Key);
		}

		if (ForeignMarchChanged != null)
			ForeignMarchChanged(type, list);
	}
}
