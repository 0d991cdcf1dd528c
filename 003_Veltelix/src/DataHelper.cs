using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Effects;
using Data;
using DictionaryInfo;

/// <summary>
/// The client's queries over the game dictionary (CoreBase.Game.Dictionary) and the player's state
/// (CoreBase.Game.User). The class is split into partial files by subject.
/// A city id of 0 means the current city.
/// </summary>
public static partial class DataHelper
{
	/// <summary>
	/// The game dictionary.
	/// </summary>
	public static DictionaryInfo.Dictionary Dictionary
	{
		get { return CoreBase.Game.Dictionary; }
	}

	private static User User
	{
		get { return CoreBase.Game.User; }
	}

	private static int ResolveCityId(int cityId)
	{
		return cityId == 0 ? User.CurrentCityId : cityId;
	}

	/// <summary>
	/// The city with the given id; 0 gives the current city.
	/// </summary>
	public static CityData GetCity(int cityId)
	{
		return User.GetCity(ResolveCityId(cityId));
	}

	/// <summary>
	/// The cities a lookup walks: the given one, or every city of the user for a negative id.
	/// </summary>
	private static IEnumerable<CityData> GetCities(int cityId)
	{
		if (cityId >= 0)
		{
			yield return GetCity(cityId);
			yield break;
		}
		foreach (var city in new List<CityData>(User.Cities.Values))
		{
			yield return city;
		}
	}

	/// <summary>
	/// The language the client sends to the servers at login.
	/// </summary>
	public static string GetLanguage()
	{
		return LanguageInitializer.currentLang;
	}
}
