/*
 * Serves localized text by key: each string property indexes the shared Language.listId with one
 * fixed id string such as "id14708" and casts the entry to string, while four list properties
 * gather many ids into a SimpleJson.JSONArray through Language.AddRange. The string properties
 * keep no state and repeat the lookup on every read, so each result reflects Language.listId as it
 * is at that moment. The list properties build their array on first read, park it in a private
 * field and hand back that same instance afterwards. Nothing here fills Language.listId; this
 * class only indexes it and passes key lists to Language.AddRange.
 */
using System.Collections.Generic;
public class XAdvisor
{
	/// <summary>
	/// Cache behind Advisor_Name. Null means the list has not been built yet; once the getter
	/// assigns it, nothing in this class sets it back to null, so the same array serves for the
	/// rest of the instance's life.
	/// </summary>
	private SimpleJson.JSONArray _Advisor_Name;
	/// <summary>
	/// Cache behind AdvisorQuality, following the same null-means-unbuilt rule; the first read of
	/// that property fills it, and every later read returns it without this class changing it
	/// again.
	/// </summary>
	private SimpleJson.JSONArray _AdvisorQuality;
	/// <summary>
	/// Cache behind Skills_Description. Being per instance, two XAdvisor objects each build and
	/// hold their own array from the same long key list.
	/// </summary>
	private SimpleJson.JSONArray _Skills_Description;
	/// <summary>
	/// Cache behind Skills_Description_Short; built on demand, so an instance that never reads that
	/// property never calls Language.AddRange for it.
	/// </summary>
	private SimpleJson.JSONArray _Skills_Description_Short;
	/// <summary>
	/// Cache behind Skills_Name. Within this class, setting one of these five fields back to null
	/// is the only way to make its getter rebuild the list on the next read.
	/// </summary>
	private SimpleJson.JSONArray _Skills_Name;
	/// <summary>
	/// Every plain string property below has this shape: no backing field, no caching, one
	/// Language.listId lookup per read. Reading it twice does the lookup twice, and a change to the
	/// entry in between shows up in the second result.
	/// </summary>
	public string Ability
	{
		get
		{
			// The key is a string literal, so a typo in "id14708" produces no compiler error; the
			// property would just read a different entry.
			return (string)Language.listId["id14708"];
		}
	}
	public string ActionCannotPerformedGhostAnotherKingdom
	{
		get
		{
			return (string)Language.listId["id15611"];
		}
	}
	public string ActionImpossibleAdvisorMarch
	{
		get
		{
			return (string)Language.listId["id14628"];
		}
	}
	/// <summary>
	/// Three properties share a prefix but not a derived key: the base reads id14701, _MaxLevel
	/// id14702 and _AbilityImproved id14703, so their alphabetical order in this class does not
	/// match their id order.
	/// </summary>
	public string AdviserAchievedLevelInitiations
	{
		get
		{
			return (string)Language.listId["id14701"];
		}
	}
	public string AdviserAchievedLevelInitiations_AbilityImproved
	{
		get
		{
			return (string)Language.listId["id14703"];
		}
	}
	public string AdviserAchievedLevelInitiations_MaxLevel
	{
		get
		{
			return (string)Language.listId["id14702"];
		}
	}
	/// <summary>
	/// AdviserBtn (id14595) and AdvisorBtn (id14659) differ by one letter yet read different
	/// entries; they are not aliases, and swapping one for the other changes the text returned.
	/// </summary>
	public string AdviserBtn
	{
		get
		{
			return (string)Language.listId["id14595"];
		}
	}
	/// <summary>
	/// Advisers_Tab, AdvisersWhichYouCanSummon, SummonBtn and HowToSummon read the consecutive keys
	/// id14616 to id14619, even though the alphabetical listing spreads them apart.
	/// </summary>
	public string Advisers_Tab
	{
		get
		{
			return (string)Language.listId["id14616"];
		}
	}
	public string AdvisersWhichYouCanSummon
	{
		get
		{
			return (string)Language.listId["id14617"];
		}
	}
	// Name = 14800,14801,14802,15711,15712,16540,16541,16702,16703,17925
	public global::SimpleJson.JSONArray Advisor_Name
	{
		// The first read builds the list; every later read takes the early return below and makes
		// no call to Language.AddRange.
		get
		{
			// A non-null field is the only sign that the list exists; an array that ended up empty
			// still counts as built and is returned as is.
			if (this._Advisor_Name != null)
			{
				return this._Advisor_Name;
			}
			// The new array is assigned to the field before AddRange runs. If AddRange throws, the
			// field is already non-null, so the next read returns this empty or partly filled
			// array instead of trying again.
			this._Advisor_Name = new SimpleJson.JSONArray();
			// Ten keys go in as one comma-separated literal: 14800–14802, 15711–15712,
			// 16540–16541, 16702–16703 and 17925. The runs have gaps between them, so adding a
			// name means editing this literal and the comment above it together.
			Language.AddRange(this._Advisor_Name, "id14800,id14801,id14802,id15711,id15712,id16540,id16541,id16702,id16703,id17925");
			// Callers receive the cached instance itself, so any change a caller makes to it is
			// seen by every later reader of Advisor_Name on this object.
			return this._Advisor_Name;
		}
	}
	public string AdvisorBtn
	{
		get
		{
			return (string)Language.listId["id14659"];
		}
	}
	public string AdvisorEquipment
	{
		get
		{
			return (string)Language.listId["id14581"];
		}
	}
	/// <summary>
	/// Reads id14647. The two keys just below it, id14645 and id14646, belong to
	/// TimeStaySpiritWorldMapHasExpired and SpiritWasBanishBeforeArrivalAdvisor further down.
	/// </summary>
	public string AdvisorNotAbleReachTargetAndReturnedCity
	{
		get
		{
			return (string)Language.listId["id14647"];
		}
	}
	/// <summary>
	/// id15716 is numerically close to the Advisor_Name keys 15711 and 15712 but is not in that
	/// list; only ids written into an AddRange literal become list entries.
	/// </summary>
	public string AdvisorNotEnoughSkillsToHitSpirits
	{
		get
		{
			return (string)Language.listId["id15716"];
		}
	}
	// Quality = 14650,14651,14652,14653,14654,14655,14656
	public global::SimpleJson.JSONArray AdvisorQuality
	{
		get
		{
			// Same one-time build as Advisor_Name: the null check guards the build, and after it
			// this getter only returns the field.
			if (this._AdvisorQuality != null)
			{
				return this._AdvisorQuality;
			}
			this._AdvisorQuality = new SimpleJson.JSONArray();
			// Seven keys, id14650 through id14656, in one unbroken run. This is the only list
			// literal here without gaps, and the keys are passed in the order written.
			Language.AddRange(this._AdvisorQuality, "id14650,id14651,id14652,id14653,id14654,id14655,id14656");
			return this._AdvisorQuality;
		}
	}
	/// <summary>
	/// AdvisorReachedMaxStageInitiation (id14660), Selected (id14661), IncreaseTheLevel (id14662),
	/// DevelopSkillsShamanOpenSlot (id14663) and ShamanNotSelectedInHallSacramentsYouChoose
	/// (id14664) form one consecutive key run scattered through this listing.
	/// </summary>
	public string AdvisorReachedMaxStageInitiation
	{
		get
		{
			return (string)Language.listId["id14660"];
		}
	}
	public string AdvisorSkill
	{
		get
		{
			return (string)Language.listId["id14596"];
		}
	}
	/// <summary>
	/// AdvisorSkillImprovementToLevel reads id15667 and AdvisorSkillMAX reads id15670; the getters
	/// do nothing to the text beyond the cast.
	/// </summary>
	public string AdvisorSkillImprovementToLevel
	{
		get
		{
			return (string)Language.listId["id15667"];
		}
	}
	public string AdvisorSkillMAX
	{
		get
		{
			return (string)Language.listId["id15670"];
		}
	}
	public string AdvosorInMarch
	{
		get
		{
			return (string)Language.listId["id14707"];
		}
	}
	/// <summary>
	/// AgainstSpirits (id15272) and Other (id15273) are the keys just before id15274, where the
	/// second run of Skills_Name begins; they are read one at a time, not through that list.
	/// </summary>
	public string AgainstSpirits
	{
		get
		{
			return (string)Language.listId["id15272"];
		}
	}
	/// <summary>
	/// Reads id15664. Equipped (id15662), InquisitorLevelRequired (id15663) and
	/// ShamansExperienceQuests (id15665) sit on either side of it.
	/// </summary>
	public string CannotAttackEretika
	{
		get
		{
			return (string)Language.listId["id15664"];
		}
	}
	/// <summary>
	/// Keys id14809 to id14816 are each read singly by eight properties spread across this class;
	/// this one reads id14810.
	/// </summary>
	public string CloseWindowAfterSendingShaman
	{
		get
		{
			return (string)Language.listId["id14810"];
		}
	}
	public string DevelopSkillsShamanOpenSlot
	{
		get
		{
			return (string)Language.listId["id14663"];
		}
	}
	/// <summary>
	/// id15422 is part of a run of keys with ShamanNotSummoned (id15419), ShamanEquipmentDismantled
	/// (id15420), MaximumPowerReached (id15423), UpgradWatchtowerGetInformationShaman (id15424) and
	/// LearningShamanSkillUpStat (id15425).
	/// </summary>
	public string DismantleShamansIncrustedStonesRune
	{
		get
		{
			return (string)Language.listId["id15422"];
		}
	}
	/// <summary>
	/// DoctrinePointsWithColon (id15677) and NotEnoughDoctrinePoints (id15678) follow
	/// RequirementsForUpgradingAdvisorsSkillToLevelN (id15676). The getter adds no punctuation; any
	/// colon must already be in the stored entry.
	/// </summary>
	public string DoctrinePointsWithColon
	{
		get
		{
			return (string)Language.listId["id15677"];
		}
	}
	public string Equipped
	{
		get
		{
			return (string)Language.listId["id15662"];
		}
	}
	/// <summary>
	/// EquipShaman_btn, RemoveFromShaman_btn, ResetSkills_btn and Increase_btn read id15403,
	/// id15404, id15405 and id15408; the _btn suffix is only part of the name and changes nothing
	/// in the lookup.
	/// </summary>
	public string EquipShaman_btn
	{
		get
		{
			return (string)Language.listId["id15403"];
		}
	}
	public string ExpelThiSpiritNecessaryStudyKnowledge
	{
		get
		{
			return (string)Language.listId["id14812"];
		}
	}
	public string ExperienceBonusShaman
	{
		get
		{
			return (string)Language.listId["id14626"];
		}
	}
	public string ExpulsionOfSpiritImpossible
	{
		get
		{
			return (string)Language.listId["id14611"];
		}
	}
	/// <summary>
	/// ExpulsionOfSpiritImpossible (id14611) and this _Text sibling (id14612) are separate keys;
	/// the getter does not combine anything with the base entry or derive anything from it.
	/// </summary>
	public string ExpulsionOfSpiritImpossible_Text
	{
		get
		{
			return (string)Language.listId["id14612"];
		}
	}
	/// <summary>
	/// ForBanishSpiritShamanNeedPower (id14678) and its _BuyShop variant (id14679) follow
	/// NotEnoughPowerCaption (id14677); each is looked up on its own.
	/// </summary>
	public string ForBanishSpiritShamanNeedPower
	{
		get
		{
			return (string)Language.listId["id14678"];
		}
	}
	public string ForBanishSpiritShamanNeedPower_BuyShop
	{
		get
		{
			return (string)Language.listId["id14679"];
		}
	}
	/// <summary>
	/// Reads id14706, the first of a run through id14710 shared with AdvosorInMarch, Ability,
	/// PurchaseShamansExperience and ShamansExperience.
	/// </summary>
	public string ForBunishSpiritNeedHallMysteriesAndSummonAdvisor
	{
		get
		{
			return (string)Language.listId["id14706"];
		}
	}
	/// <summary>
	/// HideAdvisorBonuses (id14610) and ShowAdvisorBonuses (id14609) are two separate entries;
	/// nothing here toggles between them, so a caller picks which property to read.
	/// </summary>
	public string HideAdvisorBonuses
	{
		get
		{
			return (string)Language.listId["id14610"];
		}
	}
	/// <summary>
	/// HigherStage takes id15590, the start of an unbroken run through id15598 shared with
	/// ShamanInitiationStage_Caption, _Text1 to _Text3,
	/// ShamanReachedMaxLevelCurrentStageInitiation, RaiseLevelYouMustGoNextLevelInitiation,
	/// ShamanReachedHighestStageInitiation and ShamanLevelParameter.
	/// </summary>
	public string HigherStage
	{
		get
		{
			return (string)Language.listId["id15590"];
		}
	}
	public string HowToSummon
	{
		get
		{
			return (string)Language.listId["id14619"];
		}
	}
	/// <summary>
	/// id15094 directly follows Spirit's id15093; the two are still fetched by separate lookups.
	/// </summary>
	public string HurrySpiritsWillSoonDisappear
	{
		get
		{
			return (string)Language.listId["id15094"];
		}
	}
	public string Increase_btn
	{
		get
		{
			return (string)Language.listId["id15408"];
		}
	}
	public string IncreaseTheLevel
	{
		get
		{
			return (string)Language.listId["id14662"];
		}
	}
	public string InquisitorLevelRequired
	{
		get
		{
			return (string)Language.listId["id15663"];
		}
	}
	/// <summary>
	/// InvaderAdvisor_Navigator and LairInvaderAdvisor_Navigator read the adjacent keys id14599 and
	/// id14600.
	/// </summary>
	public string InvaderAdvisor_Navigator
	{
		get
		{
			return (string)Language.listId["id14599"];
		}
	}
	public string InvaderAdvisorWasExpelled
	{
		get
		{
			return (string)Language.listId["id14607"];
		}
	}
	public string InvaidersAdvisorDescription
	{
		get
		{
			return (string)Language.listId["id14809"];
		}
	}
	public string LairInvaderAdvisor_Navigator
	{
		get
		{
			return (string)Language.listId["id14600"];
		}
	}
	public string LearningShamanSkillUpStat
	{
		get
		{
			return (string)Language.listId["id15425"];
		}
	}
	/// <summary>
	/// MainSkill, SkillAgainstInvaders and ShamanSkill read id16256 to id16258, just below id16270
	/// where a Skills_Name run begins; they are single lookups, not list entries.
	/// </summary>
	public string MainSkill
	{
		get
		{
			return (string)Language.listId["id16256"];
		}
	}
	public string MarchLedHeroOrAdviserTakeBonuses
	{
		get
		{
			return (string)Language.listId["id14693"];
		}
	}
	/// <summary>
	/// MaximumAmountPowerShaman (id14782) and its WithoutColonies variant (id15431) are far apart;
	/// the longer name does not build on the shorter one in the lookup.
	/// </summary>
	public string MaximumAmountPowerShaman
	{
		get
		{
			return (string)Language.listId["id14782"];
		}
	}
	public string MaximumAmountPowerShamanWithoutColonies
	{
		get
		{
			return (string)Language.listId["id15431"];
		}
	}
	/// <summary>
	/// MaximumBonusesFromSkillsShaman reads id14787, and ShamansBonuses reads the next key,
	/// id14788.
	/// </summary>
	public string MaximumBonusesFromSkillsShaman
	{
		get
		{
			return (string)Language.listId["id14787"];
		}
	}
	public string MaximumPowerReached
	{
		get
		{
			return (string)Language.listId["id15423"];
		}
	}
	/// <summary>
	/// NeedAdvisorCaption (id14687), NeedAdvisor_Way (id14688) and NeedaAdvisor_Text (id14689) form
	/// one run of keys.
	/// </summary>
	public string NeedaAdvisor_Text
	{
		get
		{
			return (string)Language.listId["id14689"];
		}
	}
	public string NeedAdvisor_Way
	{
		get
		{
			return (string)Language.listId["id14688"];
		}
	}
	/// <summary>
	/// NeedAdvisor_Way_Text1 to _Text3 read id17195 to id17197, far from NeedAdvisor_Way's id14688,
	/// so the numbering of these three follows its own run and not the base key.
	/// </summary>
	public string NeedAdvisor_Way_Text1
	{
		get
		{
			return (string)Language.listId["id17195"];
		}
	}
	public string NeedAdvisor_Way_Text2
	{
		get
		{
			return (string)Language.listId["id17196"];
		}
	}
	public string NeedAdvisor_Way_Text3
	{
		get
		{
			return (string)Language.listId["id17197"];
		}
	}
	public string NeedAdvisorCaption
	{
		get
		{
			return (string)Language.listId["id14687"];
		}
	}
	public string NotEnoughDoctrinePoints
	{
		get
		{
			return (string)Language.listId["id15678"];
		}
	}
	public string NotEnoughPowerCaption
	{
		get
		{
			return (string)Language.listId["id14677"];
		}
	}
	public string OrderParameter
	{
		get
		{
			return (string)Language.listId["id15048"];
		}
	}
	public string Other
	{
		get
		{
			return (string)Language.listId["id15273"];
		}
	}
	public string Power
	{
		get
		{
			return (string)Language.listId["id14608"];
		}
	}
	public string PurchaseShamansExperience
	{
		get
		{
			return (string)Language.listId["id14709"];
		}
	}
	/// <summary>
	/// PurchaseShamansPower (id14733), YouCanIncreasePowerUpAdvisorUnitsItems (id14734) and
	/// ShamansPower (id14735) read consecutive keys.
	/// </summary>
	public string PurchaseShamansPower
	{
		get
		{
			return (string)Language.listId["id14733"];
		}
	}
	public string RaiseLevelYouMustGoNextLevelInitiation
	{
		get
		{
			return (string)Language.listId["id15596"];
		}
	}
	public string RemoveFromShaman_btn
	{
		get
		{
			return (string)Language.listId["id15404"];
		}
	}
	/// <summary>
	/// RequiredAmountPowerRestoredThrough (id14681) and the _BuyStore variant (id14682) are
	/// separate entries, and neither getter changes the stored text in any way.
	/// </summary>
	public string RequiredAmountPowerRestoredThrough
	{
		get
		{
			return (string)Language.listId["id14681"];
		}
	}
	public string RequiredAmountPowerRestoredThrough_BuyStore
	{
		get
		{
			return (string)Language.listId["id14682"];
		}
	}
	/// <summary>
	/// The trailing N in the name is not filled in here; the getter returns id15676 exactly as
	/// stored.
	/// </summary>
	public string RequirementsForUpgradingAdvisorsSkillToLevelN
	{
		get
		{
			return (string)Language.listId["id15676"];
		}
	}
	public string ResetSkills_btn
	{
		get
		{
			return (string)Language.listId["id15405"];
		}
	}
	/// <summary>
	/// ResetSkills_Caption (id15410), YouCanResetSkills (id15411) and WithItemYouCanResetSkills
	/// (id15412) are consecutive, while ResetSkills_btn reads id15405.
	/// </summary>
	public string ResetSkills_Caption
	{
		get
		{
			return (string)Language.listId["id15410"];
		}
	}
	public string RestorePower
	{
		get
		{
			return (string)Language.listId["id14816"];
		}
	}
	/// <summary>
	/// Select (id15656) and Selected (id14661) share a stem but read unrelated keys.
	/// </summary>
	public string Select
	{
		get
		{
			return (string)Language.listId["id15656"];
		}
	}
	public string Selected
	{
		get
		{
			return (string)Language.listId["id14661"];
		}
	}
	public string SeriesAttackSpiritIncreasesDamageShaman
	{
		get
		{
			return (string)Language.listId["id14811"];
		}
	}
	public string ShamanBanishingGhos
	{
		get
		{
			return (string)Language.listId["id15400"];
		}
	}
	public string ShamanEquipmentDismantled
	{
		get
		{
			return (string)Language.listId["id15420"];
		}
	}
	/// <summary>
	/// ShamanWentExorciseSpirit (id15388), ShamanHaveMadeExpulsionSpiritReturnsCity (id15389) and
	/// ShamanReturnScreen (id15390) read consecutive keys.
	/// </summary>
	public string ShamanHaveMadeExpulsionSpiritReturnsCity
	{
		get
		{
			return (string)Language.listId["id15389"];
		}
	}
	public string ShamanHaveMaxPower
	{
		get
		{
			return (string)Language.listId["id15659"];
		}
	}
	public string ShamanInitiationStage_Caption
	{
		get
		{
			return (string)Language.listId["id15591"];
		}
	}
	/// <summary>
	/// ShamanInitiationStage_Text1 to _Text3 use id15592 to id15594, while _Text4 and _Text5 jump
	/// to id17198 and id17199; the suffix number is not computed from the key, so each getter names
	/// its own.
	/// </summary>
	public string ShamanInitiationStage_Text1
	{
		get
		{
			return (string)Language.listId["id15592"];
		}
	}
	public string ShamanInitiationStage_Text2
	{
		get
		{
			return (string)Language.listId["id15593"];
		}
	}
	public string ShamanInitiationStage_Text3
	{
		get
		{
			return (string)Language.listId["id15594"];
		}
	}
	public string ShamanInitiationStage_Text4
	{
		get
		{
			return (string)Language.listId["id17198"];
		}
	}
	public string ShamanInitiationStage_Text5
	{
		get
		{
			return (string)Language.listId["id17199"];
		}
	}
	public string ShamanIsInTown
	{
		get
		{
			return (string)Language.listId["id14815"];
		}
	}
	/// <summary>
	/// Shamanlevel (lower-case l, id14686) and ShamanLevelParameter (id15598) are different
	/// members; C# names are case-sensitive, so Shamanlevel must be written exactly as declared.
	/// </summary>
	public string Shamanlevel
	{
		get
		{
			return (string)Language.listId["id14686"];
		}
	}
	public string ShamanLevelParameter
	{
		get
		{
			return (string)Language.listId["id15598"];
		}
	}
	public string ShamanMakesMarchCouldNotBanishSpirit
	{
		get
		{
			return (string)Language.listId["id14814"];
		}
	}
	public string ShamanMakesMarche
	{
		get
		{
			return (string)Language.listId["id14813"];
		}
	}
	public string ShamanMaximumLevelStageInitiationUpNextStepInitiation
	{
		get
		{
			return (string)Language.listId["id14783"];
		}
	}
	public string ShamanNotSelectedInHallSacramentsYouChoose
	{
		get
		{
			return (string)Language.listId["id14664"];
		}
	}
	public string ShamanNotSummoned
	{
		get
		{
			return (string)Language.listId["id15419"];
		}
	}
	public string ShamanReachedHighestStageInitiation
	{
		get
		{
			return (string)Language.listId["id15597"];
		}
	}
	public string ShamanReachedMaxLevelCurrentStageInitiation
	{
		get
		{
			return (string)Language.listId["id15595"];
		}
	}
	public string ShamanReturnScreen
	{
		get
		{
			return (string)Language.listId["id15390"];
		}
	}
	public string ShamansBonuses
	{
		get
		{
			return (string)Language.listId["id14788"];
		}
	}
	public string ShamansExperience
	{
		get
		{
			return (string)Language.listId["id14710"];
		}
	}
	public string ShamansExperienceQuests
	{
		get
		{
			return (string)Language.listId["id15665"];
		}
	}
	public string ShamanSkill
	{
		get
		{
			return (string)Language.listId["id16258"];
		}
	}
	/// <summary>
	/// ShamanSkills (id15655) and ShamanSkill (id16258) differ only by the trailing s and read
	/// unrelated keys.
	/// </summary>
	public string ShamanSkills
	{
		get
		{
			return (string)Language.listId["id15655"];
		}
	}
	public string ShamansPower
	{
		get
		{
			return (string)Language.listId["id14735"];
		}
	}
	public string ShamanWentExorciseSpirit
	{
		get
		{
			return (string)Language.listId["id15388"];
		}
	}
	public string ShowAdvisorBonuses
	{
		get
		{
			return (string)Language.listId["id14609"];
		}
	}
	public string SkillAgainstInvaders
	{
		get
		{
			return (string)Language.listId["id16257"];
		}
	}
	/// <summary>
	/// SkillMastered reads id15416 and SkillNotMastered reads id15415, the reverse of the order in
	/// which they appear here.
	/// </summary>
	public string SkillMastered
	{
		get
		{
			return (string)Language.listId["id15416"];
		}
	}
	public string SkillNotMastered
	{
		get
		{
			return (string)Language.listId["id15415"];
		}
	}
	// Description = 14957,14958,14959,14960,14961,14962,14963,14964,14965,14966,14967,14968,14969,14970,14971,14972,14973,14974,14975,14976,14977,14978,14979,14980,14981,14982,14983,14984,14985,14986,14987,14988,14989,14990,14991,15312,15313,15314,15315,15316,15317,15318,15319,15320,15321,15322,15323,15324,15325,15326,15327,15328,15329,15330,15331,15332,15333,15334,15335,15336,15337,15338,15339,15340,15341,15342,15343,15344,15345,15346,15347,15348,15349,15836,15837,15838,15839,15840,15841,15842,15843,15844,15845,15846,15847,15848,15849,15850,15851,15852,15853,15854,15855,15856,15857,15858,15859,15860,15861,15862,15863,15864,15865,15866,15867,15868,15869,15870,15871,15872,15873,15874,15875,15876,15877,15878,15881,15960,15961,15962,15963,15964,15965,15966,15967,15968,15969,15970,15971,15972,15973,15974,15975,15976,15977,15978,15979,15980,15981,15982,15983,15984,15985,15986,15987,15988,15989,15990,15991,15992,15993,15994,15995,15996,15997,15998,16001,16360,16361,16362,16363,16364,16365,16366,16367,16368,16369,16370,16371,16372,16373,16374,16375,16376,16377,16378,16379,16380,16381,16382,16383,16384,16385,16386,16387,16388,16389,16390,16391,16392,16393,16394,16395,16396,16397,16398,16399,16400,16401,16402,16403,16404,16405,16406,16407,16408,16409,16410,16411,16412,16413,16414,16415,16416,16417,16418,16419,16420,16421,16422,16423,16424,16425,16426,16427,16428,16429,16430,16431,16432,16433,16434,16435,16436,16437,16438,16439,16440,16441,16442,16443,16444,16445,16446,16447,16792,16793,16794,16795,16796,16797,16798,16799,16800,16801,16802,16803,16804,16805,16806,16807,16808,16809,16810,16811,16812,16813,16814,16815,16816,16817,16818,16819,16820,16821,16822,16823,16824,16825,16826,16827,16828,16829,16830,16831,16832,16833,16834,16835,16836,16925,16926,16927,16928,16929,16930,16931,16932,16933,16934,16935,16936,16937,16938,16939,16940,16941,16942,16943,16944,16945,16946,16947,16948,16949,16950,16951,16952,16953,16954,16955,16956,16957,16958,16959,16960,16961,16962,16963,16964,16965,16966,16967,17971,17972,17973,17974,17975,17976,17977,17978,17979,17980,17981,17982,17983,17984,17985,17986,17987,17988,17989,17990,17991,17992,17993,17994,17995,17996,17997,17998,17999,18000,18001,18002,18003,18004,18005,18006,18007,18008,18009,18010,18011,18012,18013,18014
	public global::SimpleJson.JSONArray Skills_Description
	{
		// Same one-time build as the other lists: however long the literal below is, it is handed
		// to AddRange only on this first read.
		get
		{
			if (this._Skills_Description != null)
			{
				return this._Skills_Description;
			}
			this._Skills_Description = new SimpleJson.JSONArray();
			// The key runs interleave with the other two skill lists: 14957–14991 comes right
			// after Skills_Name's 14922–14956 and before Skills_Description_Short's 14992–15026,
			// with 35 keys in each of those three opening runs.
			Language.AddRange(this._Skills_Description, "id14957,id14958,id14959,id14960,id14961,id14962,id14963,id14964,id14965,id14966,id14967,id14968,id14969,id14970,id14971,id14972,id14973,id14974,id14975,id14976,id14977,id14978,id14979,id14980,id14981,id14982,id14983,id14984,id14985,id14986,id14987,id14988,id14989,id14990,id14991,id15312,id15313,id15314,id15315,id15316,id15317,id15318,id15319,id15320,id15321,id15322,id15323,id15324,id15325,id15326,id15327,id15328,id15329,id15330,id15331,id15332,id15333,id15334,id15335,id15336,id15337,id15338,id15339,id15340,id15341,id15342,id15343,id15344,id15345,id15346,id15347,id15348,id15349,id15836,id15837,id15838,id15839,id15840,id15841,id15842,id15843,id15844,id15845,id15846,id15847,id15848,id15849,id15850,id15851,id15852,id15853,id15854,id15855,id15856,id15857,id15858,id15859,id15860,id15861,id15862,id15863,id15864,id15865,id15866,id15867,id15868,id15869,id15870,id15871,id15872,id15873,id15874,id15875,id15876,id15877,id15878,id15881,id15960,id15961,id15962,id15963,id15964,id15965,id15966,id15967,id15968,id15969,id15970,id15971,id15972,id15973,id15974,id15975,id15976,id15977,id15978,id15979,id15980,id15981,id15982,id15983,id15984,id15985,id15986,id15987,id15988,id15989,id15990,id15991,id15992,id15993,id15994,id15995,id15996,id15997,id15998,id16001,id16360,id16361,id16362,id16363,id16364,id16365,id16366,id16367,id16368,id16369,id16370,id16371,id16372,id16373,id16374,id16375,id16376,id16377,id16378,id16379,id16380,id16381,id16382,id16383,id16384,id16385,id16386,id16387,id16388,id16389,id16390,id16391,id16392,id16393,id16394,id16395,id16396,id16397,id16398,id16399,id16400,id16401,id16402,id16403,id16404,id16405,id16406,id16407,id16408,id16409,id16410,id16411,id16412,id16413,id16414,id16415,id16416,id16417,id16418,id16419,id16420,id16421,id16422,id16423,id16424,id16425,id16426,id16427,id16428,id16429,id16430,id16431,id16432,id16433,id16434,id16435,id16436,id16437,id16438,id16439,id16440,id16441,id16442,id16443,id16444,id16445,id16446,id16447,id16792,id16793,id16794,id16795,id16796,id16797,id16798,id16799,id16800,id16801,id16802,id16803,id16804,id16805,id16806,id16807,id16808,id16809,id16810,id16811,id16812,id16813,id16814,id16815,id16816,id16817,id16818,id16819,id16820,id16821,id16822,id16823,id16824,id16825,id16826,id16827,id16828,id16829,id16830,id16831,id16832,id16833,id16834,id16835,id16836,id16925,id16926,id16927,id16928,id16929,id16930,id16931,id16932,id16933,id16934,id16935,id16936,id16937,id16938,id16939,id16940,id16941,id16942,id16943,id16944,id16945,id16946,id16947,id16948,id16949,id16950,id16951,id16952,id16953,id16954,id16955,id16956,id16957,id16958,id16959,id16960,id16961,id16962,id16963,id16964,id16965,id16966,id16967,id17971,id17972,id17973,id17974,id17975,id17976,id17977,id17978,id17979,id17980,id17981,id17982,id17983,id17984,id17985,id17986,id17987,id17988,id17989,id17990,id17991,id17992,id17993,id17994,id17995,id17996,id17997,id17998,id17999,id18000,id18001,id18002,id18003,id18004,id18005,id18006,id18007,id18008,id18009,id18010,id18011,id18012,id18013,id18014");
			return this._Skills_Description;
		}
	}
	// DescriptionShort = 14992,14993,14994,14995,14996,14997,14998,14999,15000,15001,15002,15003,15004,15005,15006,15007,15008,15009,15010,15011,15012,15013,15014,15015,15016,15017,15018,15019,15020,15021,15022,15023,15024,15025,15026,15350,15351,15352,15353,15354,15355,15356,15357,15358,15359,15360,15361,15362,15363,15364,15365,15366,15367,15368,15369,15370,15371,15372,15373,15374,15375,15376,15377,15378,15379,15380,15381,15382,15383,15384,15385,15386,15387,15793,15794,15795,15796,15797,15798,15799,15800,15801,15802,15803,15804,15805,15806,15807,15808,15809,15810,15811,15812,15813,15814,15815,15816,15817,15818,15819,15820,15821,15822,15823,15824,15825,15826,15827,15828,15829,15830,15831,15832,15833,15834,15835,15880,15921,15922,15923,15924,15925,15926,15927,15928,15929,15930,15931,15932,15933,15934,15935,15936,15937,15938,15939,15940,15941,15942,15943,15944,15945,15946,15947,15948,15949,15950,15951,15952,15953,15954,15955,15956,15957,15958,15959,16000,16315,16316,16317,16318,16319,16320,16321,16322,16323,16324,16325,16326,16327,16328,16329,16330,16331,16332,16333,16334,16335,16336,16337,16338,16339,16340,16341,16342,16343,16344,16345,16346,16347,16348,16349,16350,16351,16352,16353,16354,16355,16356,16357,16358,16448,16449,16450,16451,16452,16453,16454,16455,16456,16457,16458,16459,16460,16461,16462,16463,16464,16465,16466,16467,16468,16469,16470,16471,16472,16473,16474,16475,16476,16477,16478,16479,16480,16481,16482,16483,16484,16485,16486,16487,16488,16489,16490,16491,16748,16749,16750,16751,16752,16753,16754,16755,16756,16757,16758,16759,16760,16761,16762,16763,16764,16765,16766,16767,16768,16769,16770,16771,16772,16773,16774,16775,16776,16777,16778,16779,16780,16781,16782,16783,16784,16785,16786,16787,16788,16789,16790,16791,16881,16882,16883,16884,16885,16886,16887,16888,16889,16890,16891,16892,16893,16894,16895,16896,16897,16898,16899,16900,16901,16902,16903,16904,16905,16906,16907,16908,16909,16910,16911,16912,16913,16914,16915,16916,16917,16918,16919,16920,16921,16922,16923,16924,18015,18016,18017,18018,18019,18020,18021,18022,18023,18024,18025,18026,18027,18028,18029,18030,18031,18032,18033,18034,18035,18036,18037,18038,18039,18040,18041,18042,18043,18044,18045,18046,18047,18048,18049,18050,18051,18052,18053,18054,18055,18056,18057,18058
	public global::SimpleJson.JSONArray Skills_Description_Short
	{
		get
		{
			if (this._Skills_Description_Short != null)
			{
				return this._Skills_Description_Short;
			}
			this._Skills_Description_Short = new SimpleJson.JSONArray();
			// The short descriptions follow the same interleaving: the single key 15880 sits
			// between 15879 in Skills_Name and 15881 in Skills_Description, and 16000 sits between
			// 15999 and 16001.
			Language.AddRange(this._Skills_Description_Short, "id14992,id14993,id14994,id14995,id14996,id14997,id14998,id14999,id15000,id15001,id15002,id15003,id15004,id15005,id15006,id15007,id15008,id15009,id15010,id15011,id15012,id15013,id15014,id15015,id15016,id15017,id15018,id15019,id15020,id15021,id15022,id15023,id15024,id15025,id15026,id15350,id15351,id15352,id15353,id15354,id15355,id15356,id15357,id15358,id15359,id15360,id15361,id15362,id15363,id15364,id15365,id15366,id15367,id15368,id15369,id15370,id15371,id15372,id15373,id15374,id15375,id15376,id15377,id15378,id15379,id15380,id15381,id15382,id15383,id15384,id15385,id15386,id15387,id15793,id15794,id15795,id15796,id15797,id15798,id15799,id15800,id15801,id15802,id15803,id15804,id15805,id15806,id15807,id15808,id15809,id15810,id15811,id15812,id15813,id15814,id15815,id15816,id15817,id15818,id15819,id15820,id15821,id15822,id15823,id15824,id15825,id15826,id15827,id15828,id15829,id15830,id15831,id15832,id15833,id15834,id15835,id15880,id15921,id15922,id15923,id15924,id15925,id15926,id15927,id15928,id15929,id15930,id15931,id15932,id15933,id15934,id15935,id15936,id15937,id15938,id15939,id15940,id15941,id15942,id15943,id15944,id15945,id15946,id15947,id15948,id15949,id15950,id15951,id15952,id15953,id15954,id15955,id15956,id15957,id15958,id15959,id16000,id16315,id16316,id16317,id16318,id16319,id16320,id16321,id16322,id16323,id16324,id16325,id16326,id16327,id16328,id16329,id16330,id16331,id16332,id16333,id16334,id16335,id16336,id16337,id16338,id16339,id16340,id16341,id16342,id16343,id16344,id16345,id16346,id16347,id16348,id16349,id16350,id16351,id16352,id16353,id16354,id16355,id16356,id16357,id16358,id16448,id16449,id16450,id16451,id16452,id16453,id16454,id16455,id16456,id16457,id16458,id16459,id16460,id16461,id16462,id16463,id16464,id16465,id16466,id16467,id16468,id16469,id16470,id16471,id16472,id16473,id16474,id16475,id16476,id16477,id16478,id16479,id16480,id16481,id16482,id16483,id16484,id16485,id16486,id16487,id16488,id16489,id16490,id16491,id16748,id16749,id16750,id16751,id16752,id16753,id16754,id16755,id16756,id16757,id16758,id16759,id16760,id16761,id16762,id16763,id16764,id16765,id16766,id16767,id16768,id16769,id16770,id16771,id16772,id16773,id16774,id16775,id16776,id16777,id16778,id16779,id16780,id16781,id16782,id16783,id16784,id16785,id16786,id16787,id16788,id16789,id16790,id16791,id16881,id16882,id16883,id16884,id16885,id16886,id16887,id16888,id16889,id16890,id16891,id16892,id16893,id16894,id16895,id16896,id16897,id16898,id16899,id16900,id16901,id16902,id16903,id16904,id16905,id16906,id16907,id16908,id16909,id16910,id16911,id16912,id16913,id16914,id16915,id16916,id16917,id16918,id16919,id16920,id16921,id16922,id16923,id16924,id18015,id18016,id18017,id18018,id18019,id18020,id18021,id18022,id18023,id18024,id18025,id18026,id18027,id18028,id18029,id18030,id18031,id18032,id18033,id18034,id18035,id18036,id18037,id18038,id18039,id18040,id18041,id18042,id18043,id18044,id18045,id18046,id18047,id18048,id18049,id18050,id18051,id18052,id18053,id18054,id18055,id18056,id18057,id18058");
			return this._Skills_Description_Short;
		}
	}
	// Name = 14922,14923,14924,14925,14926,14927,14928,14929,14930,14931,14932,14933,14934,14935,14936,14937,14938,14939,14940,14941,14942,14943,14944,14945,14946,14947,14948,14949,14950,14951,14952,14953,14954,14955,14956,15274,15275,15276,15277,15278,15279,15280,15281,15282,15283,15284,15285,15286,15287,15288,15289,15290,15291,15292,15293,15294,15295,15296,15297,15298,15299,15300,15301,15302,15303,15304,15305,15306,15307,15308,15309,15310,15311,15750,15751,15752,15753,15754,15755,15756,15757,15758,15759,15760,15761,15762,15763,15764,15765,15766,15767,15768,15769,15770,15771,15772,15773,15774,15775,15776,15777,15778,15779,15780,15781,15782,15783,15784,15785,15786,15787,15788,15789,15790,15791,15792,15879,15882,15883,15884,15885,15886,15887,15888,15889,15890,15891,15892,15893,15894,15895,15896,15897,15898,15899,15900,15901,15902,15903,15904,15905,15906,15907,15908,15909,15910,15911,15912,15913,15914,15915,15916,15917,15918,15919,15920,15999,16270,16273,16274,16275,16276,16277,16278,16279,16280,16281,16282,16283,16284,16285,16286,16287,16288,16289,16290,16291,16292,16293,16294,16295,16296,16297,16298,16299,16300,16301,16302,16303,16304,16305,16306,16307,16308,16309,16310,16311,16312,16313,16314,16359,16492,16493,16494,16495,16496,16497,16498,16499,16500,16501,16502,16503,16504,16505,16506,16507,16508,16509,16510,16511,16512,16513,16514,16515,16516,16517,16518,16519,16520,16521,16522,16523,16524,16525,16526,16527,16528,16529,16530,16531,16532,16533,16534,16535,16704,16705,16706,16707,16708,16709,16710,16711,16712,16713,16714,16715,16716,16717,16718,16719,16720,16721,16722,16723,16724,16725,16726,16727,16728,16729,16730,16731,16732,16733,16734,16735,16736,16737,16738,16739,16740,16741,16742,16743,16744,16745,16746,16747,16837,16838,16839,16840,16841,16842,16843,16844,16845,16846,16847,16848,16849,16850,16851,16852,16853,16854,16855,16856,16857,16858,16859,16860,16861,16862,16863,16864,16865,16866,16867,16868,16869,16870,16871,16872,16873,16874,16875,16876,16877,16878,16879,16880,17927,17928,17929,17930,17931,17932,17933,17934,17935,17936,17937,17938,17939,17940,17941,17942,17943,17944,17945,17946,17947,17948,17949,17950,17951,17952,17953,17954,17955,17956,17957,17958,17959,17960,17961,17962,17963,17964,17965,17966,17967,17968,17969,17970
	public global::SimpleJson.JSONArray Skills_Name
	{
		get
		{
			if (this._Skills_Name != null)
			{
				return this._Skills_Name;
			}
			this._Skills_Name = new SimpleJson.JSONArray();
			// Skills_Name has a gap inside a run: id16270 is followed by id16273, and id16359
			// stands alone before the run that restarts at id16492. Nothing in this class links
			// positions across the three skill lists, so if a caller pairs them by index, a key
			// inserted into one literal must be matched in the other two.
			Language.AddRange(this._Skills_Name, "id14922,id14923,id14924,id14925,id14926,id14927,id14928,id14929,id14930,id14931,id14932,id14933,id14934,id14935,id14936,id14937,id14938,id14939,id14940,id14941,id14942,id14943,id14944,id14945,id14946,id14947,id14948,id14949,id14950,id14951,id14952,id14953,id14954,id14955,id14956,id15274,id15275,id15276,id15277,id15278,id15279,id15280,id15281,id15282,id15283,id15284,id15285,id15286,id15287,id15288,id15289,id15290,id15291,id15292,id15293,id15294,id15295,id15296,id15297,id15298,id15299,id15300,id15301,id15302,id15303,id15304,id15305,id15306,id15307,id15308,id15309,id15310,id15311,id15750,id15751,id15752,id15753,id15754,id15755,id15756,id15757,id15758,id15759,id15760,id15761,id15762,id15763,id15764,id15765,id15766,id15767,id15768,id15769,id15770,id15771,id15772,id15773,id15774,id15775,id15776,id15777,id15778,id15779,id15780,id15781,id15782,id15783,id15784,id15785,id15786,id15787,id15788,id15789,id15790,id15791,id15792,id15879,id15882,id15883,id15884,id15885,id15886,id15887,id15888,id15889,id15890,id15891,id15892,id15893,id15894,id15895,id15896,id15897,id15898,id15899,id15900,id15901,id15902,id15903,id15904,id15905,id15906,id15907,id15908,id15909,id15910,id15911,id15912,id15913,id15914,id15915,id15916,id15917,id15918,id15919,id15920,id15999,id16270,id16273,id16274,id16275,id16276,id16277,id16278,id16279,id16280,id16281,id16282,id16283,id16284,id16285,id16286,id16287,id16288,id16289,id16290,id16291,id16292,id16293,id16294,id16295,id16296,id16297,id16298,id16299,id16300,id16301,id16302,id16303,id16304,id16305,id16306,id16307,id16308,id16309,id16310,id16311,id16312,id16313,id16314,id16359,id16492,id16493,id16494,id16495,id16496,id16497,id16498,id16499,id16500,id16501,id16502,id16503,id16504,id16505,id16506,id16507,id16508,id16509,id16510,id16511,id16512,id16513,id16514,id16515,id16516,id16517,id16518,id16519,id16520,id16521,id16522,id16523,id16524,id16525,id16526,id16527,id16528,id16529,id16530,id16531,id16532,id16533,id16534,id16535,id16704,id16705,id16706,id16707,id16708,id16709,id16710,id16711,id16712,id16713,id16714,id16715,id16716,id16717,id16718,id16719,id16720,id16721,id16722,id16723,id16724,id16725,id16726,id16727,id16728,id16729,id16730,id16731,id16732,id16733,id16734,id16735,id16736,id16737,id16738,id16739,id16740,id16741,id16742,id16743,id16744,id16745,id16746,id16747,id16837,id16838,id16839,id16840,id16841,id16842,id16843,id16844,id16845,id16846,id16847,id16848,id16849,id16850,id16851,id16852,id16853,id16854,id16855,id16856,id16857,id16858,id16859,id16860,id16861,id16862,id16863,id16864,id16865,id16866,id16867,id16868,id16869,id16870,id16871,id16872,id16873,id16874,id16875,id16876,id16877,id16878,id16879,id16880,id17927,id17928,id17929,id17930,id17931,id17932,id17933,id17934,id17935,id17936,id17937,id17938,id17939,id17940,id17941,id17942,id17943,id17944,id17945,id17946,id17947,id17948,id17949,id17950,id17951,id17952,id17953,id17954,id17955,id17956,id17957,id17958,id17959,id17960,id17961,id17962,id17963,id17964,id17965,id17966,id17967,id17968,id17969,id17970");
			// Like the other lists, this returns the shared cached instance, not a fresh array.
			return this._Skills_Name;
		}
	}
	public string Spirit
	{
		get
		{
			return (string)Language.listId["id15093"];
		}
	}
	public string SpiritIsBanishCaption
	{
		get
		{
			return (string)Language.listId["id14624"];
		}
	}
	public string SpiritWasBanishBeforeArrivalAdvisor
	{
		get
		{
			return (string)Language.listId["id14646"];
		}
	}
	public string StatisticsAdvisor
	{
		get
		{
			return (string)Language.listId["id14698"];
		}
	}
	public string SummonBtn
	{
		get
		{
			return (string)Language.listId["id14618"];
		}
	}
	public string TimeStaySpiritWorldMapHasExpired
	{
		get
		{
			return (string)Language.listId["id14645"];
		}
	}
	public string ToDoThis
	{
		get
		{
			return (string)Language.listId["id17256"];
		}
	}
	public string UpgradWatchtowerGetInformationShaman
	{
		get
		{
			return (string)Language.listId["id15424"];
		}
	}
	public string ViewObscuredJarlHiddenInformationAboutAdvisor
	{
		get
		{
			return (string)Language.listId["id14694"];
		}
	}
	public string WithItemYouCanResetSkills
	{
		get
		{
			return (string)Language.listId["id15412"];
		}
	}
	/// <summary>
	/// YouCalledAdvisor (id14606) and YouCalledAdvisor_SelectIt (id14638) are not adjacent keys;
	/// the suffix marks a separate entry, not one derived from the base.
	/// </summary>
	public string YouCalledAdvisor
	{
		get
		{
			return (string)Language.listId["id14606"];
		}
	}
	public string YouCalledAdvisor_SelectIt
	{
		get
		{
			return (string)Language.listId["id14638"];
		}
	}
	/// <summary>
	/// YouCanGetFragmentsRunes (id14623) and SpiritIsBanishCaption (id14624) read neighbouring
	/// keys, fetched by separate lookups.
	/// </summary>
	public string YouCanGetFragmentsRunes
	{
		get
		{
			return (string)Language.listId["id14623"];
		}
	}
	public string YouCanIncreasePowerUpAdvisorUnitsItems
	{
		get
		{
			return (string)Language.listId["id14734"];
		}
	}
	public string YouCanRecruitShamansNeedBuildHallSacraments
	{
		get
		{
			return (string)Language.listId["id14697"];
		}
	}
	public string YouCanResetSkills
	{
		get
		{
			return (string)Language.listId["id15411"];
		}
	}
	public string YouHaveNoMilitaryBonuses
	{
		get
		{
			return (string)Language.listId["id15602"];
		}
	}
	/// <summary>
	/// YourShamanHasReachedMaximumLevel (id14784) closes the run id14782 to id14784 with
	/// MaximumAmountPowerShaman and ShamanMaximumLevelStageInitiationUpNextStepInitiation.
	/// </summary>
	public string YourShamanHasReachedMaximumLevel
	{
		get
		{
			return (string)Language.listId["id14784"];
		}
	}
}
