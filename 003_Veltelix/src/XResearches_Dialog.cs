/*
 * Supplies localized text through two kinds of read-only property. The string properties each read
 * one literal key from Language.listId on every access and cast the stored value to string, so
 * they always return whatever listId holds at that moment. The three JSONArray properties instead
 * keep a private field that stays null until their first read. On that read they create an array
 * and hand it, with a comma-separated key list, to Language.AddRange. Every later read returns
 * that same instance, so what AddRange produced on the first read is what every caller sees from
 * then on.
 */
using SimpleJson;

public class XResearches_Dialog
{
	/// <summary>
	/// Backing field for BonusesFromResearches. Null means the array has not been built yet, and
	/// nothing in this class resets it, so once set it stays for the life of the instance.
	/// </summary>
	private JSONArray _BonusesFromResearches;

	private JSONArray _ResearchClassDescription;

	private JSONArray _ResearchClassName;

	/// <summary>
	/// The indexer is read with the literal key on each access and nothing is stored. Because of
	/// the explicit (string) cast, a non-string value under this key throws InvalidCastException
	/// here, at the point of reading.
	/// </summary>
	public string Bonuses => (string)Language.listId["id215"];

	public JSONArray BonusesFromResearches
	{
		get
		{
			// This null check is the only test of whether the array exists. Once it does, the same
			// JSONArray comes back every time, so a caller that adds to or removes from it changes
			// what every later reader of this property gets.
			if (_BonusesFromResearches != null)
			{
				return _BonusesFromResearches;
			}
			_BonusesFromResearches = new JSONArray();
			// The keys go in as one comma-separated string, in the order written. AddRange runs
			// only on this first read, so this getter never refreshes its contents afterwards,
			// unlike the string properties.
			Language.AddRange(_BonusesFromResearches, "id3157,id3158,id3159,id3160,id3161,id3162,id3163,id3164,id3165,id3166,id3167,id3168,id3169,id3170,id3171,id3172,id3173,id3174,id3175,id3176,id3177,id3178,id3179,id3180,id3181,id3182,id3183,id3184,id3185,id3186,id3187,id3188,id3189,id3190,id3191,id3192,id3193,id3194,id3195,id3196,id3197,id3198,id3199,id3200,id3201,id3202,id3203,id3204,id3205,id3206,id3207,id3208,id3209,id3210,id3211,id3212,id3213,id3214,id3215,id3216,id3217,id3218,id3219,id6272,id6273,id6274,id6275,id6276,id6277,id6278,id6279,id6280,id6281,id6282,id6283,id7922,id7923,id7924,id7934,id7935,id7936,id7937,id7938,id7939,id7940,id7941,id7942,id7943,id7944,id7945,id7946,id7947,id7948,id7949,id7950,id7951,id7952,id7953,id7954,id7955,id11921,id11922,id11923,id11924,id11925,id11926,id11927,id11928,id11929,id11930,id11931,id11932,id11933,id11934,id13855,id13856,id13857,id13858,id13859,id13860,id13861,id13862,id13863,id13864,id13865,id13866,id13867,id13868,id13869,id13870,id13871,id13872,id13873,id13874,id13875,id13886,id13887,id13888,id13889,id13890,id13909,id13910,id13911,id13912,id13913,id13914,id13915,id13916,id13917,id13928,id13929,id13930,id13931,id13932,id14018,id14019,id14020,id14021,id14022,id14023,id14024,id14025,id14026,id14027,id14028,id14029,id14030,id14031,id14032,id14033,id14034,id14035,id14036,id14037,id14038,id14039,id14040,id14041,id14042,id14043,id14044,id14045,id14046,id14047,id14048,id14049,id14050,id14051,id14052,id14053,id14054,id14055,id14056,id14313,id14314,id14315,id14316,id14317,id14318,id14319,id14320,id14321,id14322,id14323,id14324,id14325,id14326,id14327,id14484,id14485,id14486,id14487,id14488,id14489,id14490,id14491,id14492,id14493,id14494,id14495,id14496,id14497,id14498,id14499,id14500,id14501,id14502,id14503,id14504,id14505,id14506,id14507,id14508,id14509,id14510,id14511,id14512,id14513,id14514,id14515,id14516,id14517,id14518,id14519,id14520,id14888,id14889,id14890,id14891,id14892,id14893,id14894,id14895,id14896,id14897,id14898,id14899,id14900,id14901,id14902,id14903,id14904,id14905,id14906,id14907,id14908,id14909,id14910,id14911,id14912,id14913,id14914,id14915,id14916,id14917,id14918,id14919,id14920,id14921");
			return _BonusesFromResearches;
		}
	}

	public string ChooseOneOfTheFiveCategories_Text => (string)Language.listId["id13597"];

	public string CostOfResearch => (string)Language.listId["id916"];

	public string Experience => (string)Language.listId["id1065"];

	public string KnowledgeLearningAllowsYouToSubstantially => (string)Language.listId["id12139"];

	public string Learned => (string)Language.listId["id6085"];

	public string LearnedOf => (string)Language.listId["id667"];

	public string LearnForResources => (string)Language.listId["id917"];

	public string LearningKnowelgeWillAllow_Text => (string)Language.listId["id13598"];

	public string Level => (string)Language.listId["id951"];

	public string NOfN => (string)Language.listId["id6086"];

	public string Power => (string)Language.listId["id1066"];

	public string RequirementsForResearch => (string)Language.listId["id920"];

	public string Research => (string)Language.listId["id923"];

	public string ResearchCancel => (string)Language.listId["id871"];

	public JSONArray ResearchClassDescription
	{
		get
		{
			if (_ResearchClassDescription != null)
			{
				return _ResearchClassDescription;
			}
			_ResearchClassDescription = new JSONArray();
			// Built lazily in the same way as BonusesFromResearches. Its key list has ten entries,
			// the same count as the list used for ResearchClassName.
			Language.AddRange(_ResearchClassDescription, "id668,id669,id670,id1275,id1276,id7766,id13935,id14281,id14282,id14586");
			return _ResearchClassDescription;
		}
	}

	public JSONArray ResearchClassName
	{
		get
		{
			if (_ResearchClassName != null)
			{
				return _ResearchClassName;
			}
			_ResearchClassName = new JSONArray();
			// This uses its own field and key list, separate from ResearchClassDescription, so
			// reading one array never builds or replaces the other.
			Language.AddRange(_ResearchClassName, "id664,id665,id666,id1277,id1278,id7767,id13934,id14274,id14280,id14585");
			return _ResearchClassName;
		}
	}

	public string ResearchInProgress => (string)Language.listId["id919"];

	public string RewardForImprove => (string)Language.listId["id915"];

	public string SaveOnTimeAndResources => (string)Language.listId["id918"];

	public string SkillLevel => (string)Language.listId["id914"];

	public string Tab_Info => (string)Language.listId["id662"];

	public string Tab_Research => (string)Language.listId["id663"];

	public string Value => (string)Language.listId["id1067"];

	public string Window_Name => (string)Language.listId["id661"];

	public string YouCantResearchNowAnotherOneIsInProgress => (string)Language.listId["id1032"];

	public string YouSureYouWantCancelResearch => (string)Language.listId["id922"];
}
