/*
 * Describes one competition bonus: its id, value, icon, and localized caption and description
 * lists. The constructor looks up the bonus category in the game dictionary. An unknown id logs a
 * warning and leaves Category at its default value.
 */
using SimpleJson;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionBonusData : BaseData
{
	public CompetitionBonusData(JSONNode data) : base(data)
	{
		if (!CoreBase.Game.Dictionary.Bonuses.ContainsKey(Id))
		{
			CoreBase.LogWarning("Can't find bonus in dictionary with id: " + Id);
			return;
		}

		Category = CoreBase.Game.Dictionary.Bonuses[Id];
	}

	public Braredex.Vikings.Server.API.BonusType Id { get { return (BonusType)GetCachedInt("bid"); } }
	public int Value { get { return GetCachedInt("v"); } }
	public string IconUrl { get { return GetCachedString("irl"); } }

	public ArrayData<CaptionData> Caption { get { return GetCached<ArrayData<CaptionData>>("cap"); } }
	public ArrayData<CaptionData> Description { get { return GetCached<ArrayData<CaptionData>>("des"); } }

	public BonusCategory Category { get; private set; }

	/// <summary>
	/// Returns the text of the first caption whose language equals LanguageInitializer.currentLang.
	/// It returns an empty string when the list is empty or no entry matches. GetDescription does
	/// the same over Description and also returns each entry's Caption text.
	/// </summary>
	public string GetCaption()
	{
		if (Caption.Count == 0)
			return string.Empty;

		foreach (var item in Caption.List)
		{
			if (item.Language == LanguageInitializer.currentLang)
				return item.Caption;
		}

		return string.Empty;
	}

	public string GetDescription()
	{
		if (Description.Count == 0)
			return string.Empty;

		foreach (var item in Description.List)
		{
			if (item.Language == LanguageInitializer.currentLang)
				return item.Caption;
		}

		return string.Empty;
	}
}
