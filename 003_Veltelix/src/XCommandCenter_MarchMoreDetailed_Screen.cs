/// <summary>
/// Supplies the text shown on a screen about marches and other movements. Each string property
/// looks up one entry in Language.listId by a fixed id and casts it to string. It does this on
/// every read, so a change to that table shows up the next time the property is read. The one array
/// property instead holds a list of ids, which is built on first use and then reused. Apart from
/// that cached array, the class keeps no state of its own.
/// </summary>
public class XCommandCenter_MarchMoreDetailed_Screen
{
	/// <summary>
	/// Backing cache for AmountGradation; it stays null until the getter first runs, and this class
	/// never resets it.
	/// </summary>
	private SimpleJson.JSONArray _AmountGradation;

	public SimpleJson.JSONArray AmountGradation
	{
		get
		{
			// Once the array is filled, every caller gets this same instance, so a caller that
			// changes the array changes what later callers see.
			if (_AmountGradation != null)
			{
				return _AmountGradation;
			}
			// The new array is stored in the field before it is filled, so the field already
			// points at it while AddRange runs.
			_AmountGradation = new SimpleJson.JSONArray();
			// Ten ids are passed as one comma-separated string, in ascending order from id12692 to
			// id12701. How the string is split, and what ends up in the array, is decided by
			// Language.AddRange.
			Language.AddRange(_AmountGradation, "id12692,id12693,id12694,id12695,id12696,id12697,id12698,id12699,id12700,id12701");
			return _AmountGradation;
		}
	}

	/// <summary>
	/// Like every string property below, this getter caches nothing: each read repeats the lookup
	/// and the cast. A null entry comes back as null, and a non-null entry that is not a string
	/// makes the cast throw InvalidCastException.
	/// </summary>
	public string Attack => (string)Language.listId["id2663"];

	public string AttacksUnknownPlayer => (string)Language.listId["id2772"];

	public string Buildings => (string)Language.listId["id2672"];

	public string Espionage => (string)Language.listId["id2757"];

	public string Hero => (string)Language.listId["id2666"];

	public string HeroBackAfterFightWithInvaders => (string)Language.listId["id7980"];

	public string HideBonusesOfEnemyTroop => (string)Language.listId["id2764"];

	public string HideBonusesOfTroop => (string)Language.listId["id2670"];

	public string ImproveBuildingWatchTowerToGetInformationAboutEnemyTroopThatIsAttackingYou => (string)Language.listId["id2775"];

	public string ImproveBuildingWatchTowerToGetInformationAboutExactNumberOfTroopOfEnemyThatIsAttackingYou => (string)Language.listId["id2777"];

	public string ImproveBuildingWatchTowerToGetInformationAboutPresenceOfHeroInTroopOfEnemyThatIsAttackingYou => (string)Language.listId["id2776"];

	public string IsAttacking => (string)Language.listId["id2763"];

	public string JarlNSentReinforcementToLocationN => (string)Language.listId["id209"];

	public string JarlNSentYouReinforcement => (string)Language.listId["id6269"];

	public string JarlNSentYouResources => (string)Language.listId["id5835"];

	/// <summary>
	/// Little, Medium and Many read the consecutive ids id3332, id3333 and id3334. Because the
	/// properties are listed alphabetically, Medium's id falls between those of the other two.
	/// </summary>
	public string Little => (string)Language.listId["id3332"];

	public string Many => (string)Language.listId["id3334"];

	public string Medium => (string)Language.listId["id3333"];

	public string NoDataOnTimeOfArrival => (string)Language.listId["id2774"];

	public string OnslaughtOnLocationNIsPerformed => (string)Language.listId["id7706"];

	public string Owner => (string)Language.listId["id2665"];

	public string ReinforceSendInLocationN => (string)Language.listId["id8152"];

	public string Researches => (string)Language.listId["id2673"];

	public string ResourceProductionInLocationNInProgress => (string)Language.listId["id202"];

	public string Resources => (string)Language.listId["id2759"];

	public string ReturnOfHero => (string)Language.listId["id7981"];

	public string ReturnOfTroop => (string)Language.listId["id2761"];

	public string SendingReinforcement => (string)Language.listId["id2758"];

	public string SendingResources => (string)Language.listId["id2760"];

	public string Sent => (string)Language.listId["id2767"];

	public string ShowBonusesOfEnemyTroop => (string)Language.listId["id2766"];

	public string ShowBonusesOfTroop => (string)Language.listId["id2669"];

	public string SkillsOfHero => (string)Language.listId["id2671"];

	public string Target => (string)Language.listId["id2664"];

	public string TimeOfArrivalIsUnknown => (string)Language.listId["id2771"];

	public string ToGetMoreInformationAboutEnemyGoToWatchtowerAndUpgradeIt => (string)Language.listId["id6115"];

	public string TotalNumberOfForces => (string)Language.listId["id2668"];

	public string ToYouIsMovingReinforcement => (string)Language.listId["id2768"];

	public string TradeCaravanReturnsFromCityN => (string)Language.listId["id208"];

	public string Troop => (string)Language.listId["id2667"];

	public string TroopOfEnemy => (string)Language.listId["id2773"];

	public string TroopReturnsFromCityJarlN => (string)Language.listId["id206"];

	public string TroopReturnsFromLocationN => (string)Language.listId["id203"];

	public string Unknown => (string)Language.listId["id3316"];

	public string YouAreAttackedByJarlN => (string)Language.listId["id6268"];

	public string YouAreSendingResourcesTo => (string)Language.listId["id13260"];

	public string YouAttackCityOfJarlN => (string)Language.listId["id6266"];

	public string YouAttackLocationN => (string)Language.listId["id204"];

	public string YouBeenAttacked => (string)Language.listId["id2762"];

	public string YouBeenAttackedBy => (string)Language.listId["id2770"];

	public string YouBeenSentResources => (string)Language.listId["id2769"];

	public string YourLocationNAttacksJarlN => (string)Language.listId["id199"];

	public string YourLocationNAttacksUnknownJarl => (string)Language.listId["id1813"];

	public string YouSentEspionageIntoCityJarlN => (string)Language.listId["id205"];

	public string YouSentReinforcementsToJarlN => (string)Language.listId["id6267"];

	public string YouSentResourcesToJarlNInCityN => (string)Language.listId["id207"];

	/// <summary>
	/// Ids do not follow the property order. This id, id13259, is next to the id13260 read by
	/// YouAreSendingResourcesTo, yet the two properties sit far apart in the alphabetical listing.
	/// </summary>
	public string YouSentResourcesToStronghold => (string)Language.listId["id13259"];
}
