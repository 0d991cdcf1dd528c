using System.Collections.Generic;
using Data;

/// <summary>
/// Keeps the hero of each city (level, experience, spell power, armour, saved sets) and its phantom.
/// </summary>
public class HeroManager : BaseManager
{
	public HeroManager()
	{
		CoreBase.Server.Hero.HeroChanged += HeroChangedHandler;
		CoreBase.Server.Hero.HeroLevelChanged += HeroLevelChangedHandler;
		CoreBase.Server.Hero.HeroArmorChanged += HeroArmorChangedHandler;
		CoreBase.Server.Hero.HeroSpellPowerChanged += HeroSpellPowerChangedHandler;
		CoreBase.Server.Hero.HeroFantomChanged += HeroFantomChangedHandler;
		CoreBase.Server.Hero.HeroSetChanged += HeroSetChangedHandler;
		CoreBase.Server.Hero.HeroSetUpdatePointsChanged += HeroSetPointsChangedHandler;
	}

	/// <summary>
	/// The hero of that city changed; gets the city id.
	/// </summary>
	public event ParameterHandler<int> HeroChanged;

	/// <summary>
	/// The hero rose a level; gets the new level.
	/// </summary>
	public event ParameterHandler<int> HeroLevelChanged;

	public event EmptyHandler HeroXpChanged;

	public event EmptyHandler HeroSpellPowerChanged;

	public event Parameter2Handler<int, List<ArmorData>> HeroArmorChanged;

	public event EmptyHandler FantomChanged;

	/// <summary>
	/// Stores the hero of the event's city: a known hero is updated in place, so views holding
	/// it see the change. Returns the previous level, or -1 for a new hero.
	/// </summary>
	int ApplyHero(HeroEventData data)
	{
		var city = GetCity(data.CityId);
		var hero = data.Hero;
		if (hero == null)
			return -1;

		if (city.Hero == null)
		{
			city.Hero = hero;
			return -1;
		}

		int oldLevel = city.Hero.Level;
		city.Hero.Update(hero);
		return oldLevel;
	}

	void HeroChangedHandler(UpdateTypes type, HeroEventData data)
	{
		float oldXp = GetCity(data.CityId).Hero != null ? GetCity(data.CityId).Hero.Xp : 0;
		int oldLevel = ApplyHero(data);
		var hero = GetCity(data.CityId).Hero;

		if (HeroChanged != null)
			HeroChanged(data.CityId);
		if (hero != null && hero.Xp != oldXp && HeroXpChanged != null)
			HeroXpChanged();
		if (hero != null && oldLevel >= 0 && hero.Level > oldLevel && HeroLevelChanged != null)
			HeroLevelChanged(hero.Level);
	}

	/// <summary>
	/// The plugin raises it for her.lvl and for her.stt (a state update at the same level); only a
	/// level that rose is a level-up.
	/// </summary>
	void HeroLevelChangedHandler(UpdateTypes type, HeroEventData data)
	{
		int oldLevel = ApplyHero(data);
		var hero = GetCity(data.CityId).Hero;

		if (HeroChanged != null)
			HeroChanged(data.CityId);
		if (HeroXpChanged != null)
			HeroXpChanged();
		if (hero != null && hero.Level > oldLevel && HeroLevelChanged != null)
			HeroLevelChanged(hero.Level);
	}

	void HeroArmorChangedHandler(UpdateTypes type, HeroEventData data)
	{
		ApplyHero(data);
		var hero = GetCity(data.CityId).Hero;

		if (HeroArmorChanged != null)
			HeroArmorChanged(data.CityId, hero != null ? hero.Armors.List : new List<ArmorData>());
	}

	void HeroSpellPowerChangedHandler(HeroEventData data)
	{
		ApplyHero(data);
		if (HeroSpellPowerChanged != null)
			HeroSpellPowerChanged();
	}

	/// <summary>
	/// The saved sets of the event's hero: added and updated sets are stored by their id, removed
	/// ones dropped; the hero's views hear it as a change of the hero.
	/// </summary>
	void HeroSetChangedHandler(UpdateTypes type, HeroSetEventData data)
	{
		var hero = GetCity(data.CityId).Hero;
		if (hero == null)
			return;

		foreach (HeroSetData set in data.Sets)
		{
			if (type == UpdateTypes.Remove)
				hero.Sets.Remove(set.SetId);
			else if (hero.Sets.ContainsKey(set.SetId))
				hero.Sets[set.SetId].Update(set);
			else
				hero.Sets[set.SetId] = set;
		}

		if (HeroChanged != null)
			HeroChanged(data.CityId);
	}

	/// <summary>
	/// The set points the server gives the event's hero (at login and when an item adds some); the set slots
	/// reckon with them.
	/// </summary>
	void HeroSetPointsChangedHandler(HeroSetEventData data)
	{
		var hero = GetCity(data.CityId).Hero;
		if (hero == null)
			return;

		hero.SetsPoints = data.SetsPoints;
		if (HeroChanged != null)
			HeroChanged(data.CityId);
	}

	/// <summary>
	/// The phantom belongs to the hero of the current city; a removed phantom leaves it empty.
	/// </summary>
	void HeroFantomChangedHandler(UpdateTypes type, FantomData data)
	{
		var hero = User.CurrentCity.Hero;
		if (hero != null)
		{
			if (hero.FantomData != null)
				RemoveTimer(hero.FantomData);
			hero.FantomData = type == UpdateTypes.Remove ? null : data;
			if (hero.FantomData != null)
				AddTimer(hero.FantomData);
		}

		if (FantomChanged != null)
			FantomChanged();
	}
}
