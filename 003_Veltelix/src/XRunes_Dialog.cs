/*
 * Supplies localized text in two ways. Each string property reads one fixed key from
 * Language.listId on every access and casts the value to string. Each of the three JSONArray
 * properties builds its array on first read by passing a comma-separated key list to
 * Language.AddRange. These arrays sit in private fields that stay null until their getter first
 * runs, and from then on the getter returns that same instance. The string properties keep no
 * state, so they can be read in any order and at any time.
 */
using SimpleJson;

public class XRunes_Dialog
{
	/// <summary>
	/// Cache for QuantityBonus. Null means it has not been built yet, and nothing in this class
	/// clears it, so once set it stays for the life of the instance.
	/// </summary>
	private JSONArray _QuantityBonus;

	private JSONArray _RuneFragmentName;

	private JSONArray _RuneName;

	/// <summary>
	/// Like every string property here, this repeats the listId lookup on each read and stores
	/// nothing in the instance.
	/// </summary>
	public string ActionImpossibleNeedBuildRunesWorkshopYourCity => (string)Language.listId["id14675"];

	public string AreYouSureWantCancelCombinationRunes => (string)Language.listId["id14696"];

	public string BonusesOfRunes => (string)Language.listId["id14791"];

	public string BonusRune => (string)Language.listId["id14583"];

	public string Collection_Tab => (string)Language.listId["id14590"];

	public string CombineRunesEnhanceTheirClass => (string)Language.listId["id14625"];

	public string CombiningRunes => (string)Language.listId["id14592"];

	public string DestroyRune => (string)Language.listId["id14614"];

	public string DestroyRune_Text => (string)Language.listId["id14615"];

	public string ExtractionRuneCaption => (string)Language.listId["id14613"];

	public string ForGetRunesYouNeedLevelBuilding => (string)Language.listId["id16546"];

	public string Fragments_Tab => (string)Language.listId["id14589"];

	public string FragmentsOfRunes => (string)Language.listId["id14591"];

	public string FromFragmentsYouCanCreateRune => (string)Language.listId["id15392"];

	public string ImpossibleUpgradeLegendaryRunes => (string)Language.listId["id14786"];

	public string InformationAboutFragment => (string)Language.listId["id15391"];

	public string InformationAboutRuneCaption => (string)Language.listId["id14582"];

	public string ItemsClassLowerSelectedRuneClass => (string)Language.listId["id15393"];

	public string MethodProducingFragmentRune => (string)Language.listId["id14680"];

	public string NotEnoughFragmentsRunes => (string)Language.listId["id14620"];

	public string NotEnoughFragmentsRunes_Text1 => (string)Language.listId["id14621"];

	public string NotEnoughFragmentsRunes_Text2 => (string)Language.listId["id14622"];

	public string NotEnoughRune => (string)Language.listId["id15657"];

	public string NotEnoughRunes => (string)Language.listId["id14635"];

	public string NotEnoughRunesCombine => (string)Language.listId["id14657"];

	public string NumberBonuses => (string)Language.listId["id14793"];

	public string PossibleFragmentsRunes => (string)Language.listId["id14627"];

	public string ProcessCombiningRunes => (string)Language.listId["id14695"];

	public JSONArray QuantityBonus
	{
		get
		{
			// The early return hands back the cached array, so all callers share one mutable
			// JSONArray, and an edit made by one caller is seen by every later reader of
			// QuantityBonus.
			if (_QuantityBonus != null)
			{
				return _QuantityBonus;
			}
			_QuantityBonus = new JSONArray();
			// Four keys are passed in this order. AddRange is called only here, on the first read.
			Language.AddRange(_QuantityBonus, "id14796,id14797,id14798,id14799");
			return _QuantityBonus;
		}
	}

	public string Rune_label => (string)Language.listId["id15409"];

	public string Rune_Parameter => (string)Language.listId["id18095"];

	public string RuneCanBeObtainedWorkshopRunes => (string)Language.listId["id14634"];

	public JSONArray RuneFragmentName
	{
		get
		{
			if (_RuneFragmentName != null)
			{
				return _RuneFragmentName;
			}
			_RuneFragmentName = new JSONArray();
			// This key list holds thirty-seven ids, and so does the RuneName list below. The two
			// arrays are cached and built independently, so reading one does not fill the other.
			Language.AddRange(_RuneFragmentName, "id15036,id15037,id15038,id15064,id15065,id15066,id15067,id15068,id15069,id15070,id15071,id15072,id15073,id15074,id15075,id15076,id15077,id15733,id15734,id15735,id15736,id15737,id15738,id15739,id15740,id17901,id17902,id17903,id17904,id17905,id17906,id17907,id17908,id17909,id17910,id17911,id17912");
			return _RuneFragmentName;
		}
	}

	public JSONArray RuneName
	{
		get
		{
			if (_RuneName != null)
			{
				return _RuneName;
			}
			_RuneName = new JSONArray();
			// The ids here are not contiguous numbers. A new id takes effect at the position where
			// it is inserted in this string, because the order written is the order handed to
			// AddRange.
			Language.AddRange(_RuneName, "id15033,id15034,id15035,id15050,id15051,id15052,id15053,id15054,id15055,id15056,id15057,id15058,id15059,id15060,id15061,id15062,id15063,id15725,id15726,id15727,id15728,id15729,id15730,id15731,id15732,id17913,id17914,id17915,id17916,id17917,id17918,id17919,id17920,id17921,id17922,id17923,id17924");
			return _RuneName;
		}
	}

	public string RunningDifferentProcessCombiningRunes => (string)Language.listId["id14785"];

	public string SelectedParameter => (string)Language.listId["id14792"];

	public string Splice => (string)Language.listId["id15614"];

	public string TryChangeYourSearchSettingsOrCreateDesiredRune => (string)Language.listId["id14795"];

	public string YouCanCreateRuneFromFragments => (string)Language.listId["id15413"];

	public string YouCanGetRunesFollowingWay => (string)Language.listId["id14636"];

	public string YouCanGetRunesFollowingWay_Text => (string)Language.listId["id14637"];

	public string YouDoNotHaveRunes => (string)Language.listId["id14593"];

	public string YouDoNotHaveRunes_Text => (string)Language.listId["id14594"];

	public string YouDontHaveRunesWithTheseParameters => (string)Language.listId["id14794"];

	public string YouHaveNoFragmentsRunes => (string)Language.listId["id14584"];
}
