using Data;

/// <summary>
/// Keeps the player's alliance city (User.AllianceCity) as the server adds, updates and removes
/// it, and the count of its resource history.
/// </summary>
public class AllianceCityManager : BaseManager
{
	public AllianceCityManager()
	{
		CoreBase.Server.AllianceCity.AllianceCityAdd += AllianceCityAddHandler;
		CoreBase.Server.AllianceCity.AllianceCityUpdate += AllianceCityUpdateHandler;
		CoreBase.Server.AllianceCity.AllianceCityDelete += AllianceCityDeleteHandler;
		CoreBase.Server.AllianceCity.ResourceHistoryCount += ResourceHistoryCountHandler;
	}

	public event ParameterHandler<UpdateTypes> AllianceCityChanged;

	public event ParameterHandler<ResourceHistoryCountEventData> ResourceHistoryCountChanged;

	void FireChanged(UpdateTypes type)
	{
		if (AllianceCityChanged != null)
			AllianceCityChanged(type);
	}

	void AllianceCityAddHandler(AllianceCityData data)
	{
		var city = User.AllianceCity;
		if (city.Data != null)
			RemoveTimer(city.Data);
		city.ParceData(data);
		AddTimer(data);
		FireChanged(UpdateTypes.Add);
	}

	/// <summary>
	/// An update for a city not known yet is taken as its arrival; an update that changes the
	/// city's status (its building done, its move begun) is reported as Set.
	/// </summary>
	void AllianceCityUpdateHandler(AllianceCityData data)
	{
		var city = User.AllianceCity;
		if (city.Data == null)
		{
			AllianceCityAddHandler(data);
			return;
		}
		var status = city.Status;
		city.Data.Update(data);
		city.Update(data);
		FireChanged(city.Status != status ? UpdateTypes.Set : UpdateTypes.Update);
	}

	void AllianceCityDeleteHandler(bool destroyed)
	{
		var city = User.AllianceCity;
		if (city.Data != null)
			RemoveTimer(city.Data);
		city.ClearData();
		city.Destroyed = destroyed;
		FireChanged(UpdateTypes.Remove);
	}

	void ResourceHistoryCountHandler(ResourceHistoryCountEventData data)
	{
		User.AllianceCity.ResourceHistoryCount = data.Count;
		if (ResourceHistoryCountChanged != null)
			ResourceHistoryCountChanged(data);
	}
}
