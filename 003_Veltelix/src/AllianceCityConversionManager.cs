using Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// Keeps the alliance city's resource conversions under way, one for each resulting resource.
/// AllianceCityPlugin brings the conversions and what happened to each.
/// </summary>
public class AllianceCityConversionManager : BaseManager
{
	public AllianceCityConversionManager()
	{
		CoreBase.Server.AllianceCity.ConversionChanged += ConversionHandler;
	}

	public event Parameter2Handler<AllianceCityConversionData, UpdateTypes> ConversionChanged;

	void ConversionHandler(AllianceCityConversionData conversion, UpdateTypes type)
	{
		var conversions = User.AllianceCity.Conversions;
		AllianceResourceType resource = conversion.ResultResourceType;
		if (type == UpdateTypes.Remove)
		{
			if (conversions.ContainsKey(resource))
				RemoveTimer(conversions[resource]);
			conversions.Remove(resource);
		}
		else
		{
			conversions[resource] = conversion;
			AddTimer(conversion);
		}

		if (ConversionChanged != null)
			ConversionChanged(conversion, type);
	}
}
