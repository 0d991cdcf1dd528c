/*
 * Loads a large JSON game-data document into a set of lookup tables (buildings, units, researches,
 * quests, boosts, hero data, alliance data, counselors, effects and more) that the rest of the
 * program reads by id or enum. Parse turns the raw bytes into one JSON tree, reads the version,
 * then runs groups of Parse* methods as parallel jobs and waits for all of them before returning.
 * Each collection is filled by exactly one Parse* method, so no two jobs write the same
 * dictionary, but every job reads the same shared JSON tree. Callers should read the tables only
 * after Parse has returned.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Pantheon;
using SimpleJson;
using DictionaryInfo;
using System.Linq;
using System.Text;

namespace DictionaryInfo {
	/// <summary>
	/// Holds every parsed table as a public readonly field. The field references never change after
	/// construction, but Parse fills their contents, so each instance is meant to be parsed once:
	/// most loaders use Add, which throws on a key that is already present.
	/// </summary>
	public class Dictionary
	{
		public readonly Dictionary<int, Building> Buildings = new Dictionary<int, Building>();
		public readonly Dictionary<int, BuildingPlacement> BuildingsPlacement = new Dictionary<int, BuildingPlacement>();
		public readonly Dictionary<int, CityBoostSkin> CitySkins = new Dictionary<int, CityBoostSkin>();
		public readonly Dictionary<int, City> City = new Dictionary<int, City>();
		/// <summary>
		/// Enum-keyed maps are built with a comparer taken from EnumComparer instead of the default
		/// comparer.
		/// </summary>
		public readonly Dictionary<LocationType, Location> Location = new Dictionary<LocationType, Location>(EnumComparer.LocationType);
		public readonly Dictionary<int, Item> Items = new Dictionary<int, Item>();
		public readonly Dictionary<ResearchType, Research> Research = new Dictionary<ResearchType, Research>(EnumComparer.ResearchType);
		public readonly Dictionary<int, UnitImprove> UnitImproves = new Dictionary<int, UnitImprove>();
		/// <summary>
		/// Groups the entries of UnitImproves by their unit type; each group is sorted once all
		/// improves have been added.
		/// </summary>
		public readonly Dictionary<UnitType, UnitImproveCategoryGroup> UnitImprovesByType = new Dictionary<UnitType, UnitImproveCategoryGroup>(EnumComparer.UnitType);
		/// <summary>
		/// Price ratios from the unitsImprovesPriceRatios array, keyed by each entry's _id.
		/// </summary>
		public readonly Dictionary<int, double> UnitImproveRatios = new Dictionary<int, double>();
		public readonly Dictionary<UnitType, string> UnitTypeImproveIcons = new Dictionary<UnitType, string>(EnumComparer.UnitType);
		public readonly Dictionary<UnitId, Unit> Units = new Dictionary<UnitId, Unit>(EnumComparer.UnitId);
		public readonly Dictionary<int, HeroLevel> HeroLevels = new Dictionary<int, HeroLevel>();
		public readonly Dictionary<int, HeroSkill> HeroSkills = new Dictionary<int, HeroSkill>();
		public readonly Dictionary<int, QuestBase> Quests = new Dictionary<int, QuestBase>();
		public readonly Dictionary<int, Material> Materials = new Dictionary<int, Material>();
		public readonly Dictionary<int, Armor> Armors = new Dictionary<int, Armor>();
		public readonly Dictionary<int, Jewel> Jewels = new Dictionary<int, Jewel>();
		public readonly Dictionary<int, Rune> Runes = new Dictionary<int, Rune>();
		public readonly Dictionary<int, RuneFragment> RuneFragments = new Dictionary<int, RuneFragment>();
		/// <summary>
		/// One StoneAmount per material class, taken from the jewelryAmounts array; a later entry
		/// with the same class replaces an earlier one.
		/// </summary>
		public readonly Dictionary<MaterialClassType, StoneAmount> StoneAmounts = new Dictionary<MaterialClassType, StoneAmount>(EnumComparer.MaterialClassType);
		public readonly Dictionary<BoostType, BoostTypeInfo> BoostTypes = new Dictionary<BoostType, BoostTypeInfo>(EnumComparer.BoostType);
		/// <summary>
		/// Maps each boost type to its category; filled together with BoostSubCategories from the
		/// same boostCategories entries.
		/// </summary>
		public readonly Dictionary<BoostType, BoostCategory> BoostCategories = new Dictionary<BoostType, BoostCategory>(EnumComparer.BoostType);
		/// <summary>
		/// Reverse index: each subcategory lists its boost types in the order they appear in the
		/// data.
		/// </summary>
		public readonly Dictionary<BoostSubcategory, List<BoostType>> BoostSubCategories = new Dictionary<BoostSubcategory, List<BoostType>>(EnumComparer.BoostSubcategory);
		public readonly Dictionary<int, VipLevel> VipLevels = new Dictionary<int, VipLevel>();
		/// <summary>
		/// Fills itself from the whole JSON tree through its own Parse call, not from a single key.
		/// </summary>
		public readonly ClientSettings ClientSettings = new ClientSettings();
		public readonly Dictionary<CommonConstants, CommonConstantItem> Commons = new Dictionary<CommonConstants, CommonConstantItem>(EnumComparer.CommonConstants);
		/// <summary>
		/// Inverted from skillCategories: the key is a skill type and the value is the numeric key
		/// of the category that lists it.
		/// </summary>
		public readonly Dictionary<HeroSkillsType, int> HeroSkillsCategories = new Dictionary<HeroSkillsType, int>(EnumComparer.HeroSkillsType);
		public readonly Dictionary<int, ICrest> AllianceCrestsIcons = new Dictionary<int, ICrest>();
		public readonly Dictionary<int, ICrest> AllianceCrestsColors = new Dictionary<int, ICrest>();
		public readonly Dictionary<BonusType, BonusCategory> Bonuses = new Dictionary<BonusType, BonusCategory>(EnumComparer.BonusType);
		public readonly Dictionary<int, Award> Awards = new Dictionary<int, Award>();
		public readonly Dictionary<int, LoginAward> LoginAwards = new Dictionary<int, LoginAward>();
		public readonly Dictionary<UnitType, AttackPriority> AttackPriorities = new Dictionary<UnitType, AttackPriority>(EnumComparer.UnitType);
		public readonly Dictionary<DignityId, Dignity> Dignities = new Dictionary<DignityId, Dignity>(EnumComparer.DignityId);
		public readonly Dictionary<int, Wonder> Wonders = new Dictionary<int, Wonder>();
		/// <summary>
		/// Keyed 1..N by position, with each value read from the clientSettings.AlianceIcons child
		/// named "Icon" followed by that number.
		/// </summary>
		public readonly Dictionary<int, string> AlliancePositinsIcons = new Dictionary<int, string>();
		public readonly Dictionary<int, int> HelpRequestCount = new Dictionary<int, int>();
		public readonly Dictionary<int, int> AssaultTimers = new Dictionary<int, int>();
		public readonly Dictionary<int, float> AttackSeriesBonuses = new Dictionary<int, float>();
		public readonly Dictionary<ProtectionType, string> ProtectionsIcons = new Dictionary<ProtectionType, string>(EnumComparer.ProtectionType);
		public readonly Dictionary<int, HeroSet> HeroSets = new Dictionary<int, HeroSet>();
		public readonly Dictionary<int, HeroSkinBonuses> HeroSkinBonuses = new Dictionary<int, HeroSkinBonuses>();
		/// <summary>
		/// Two-level map: the outer key is a skin's Fraction and the inner key is the skin's Id.
		/// </summary>
		public readonly Dictionary<int, Dictionary<int, HeroSkin>> HeroSkins = new Dictionary<int, Dictionary<int, HeroSkin>>();
		public readonly Dictionary<int, AllianceCityBuilding> AllianceCityBuildings = new Dictionary<int, AllianceCityBuilding>();
		public readonly Dictionary<int, BuildingPlacement> AllianceCityBuildingPlacements = new Dictionary<int, BuildingPlacement>();
		public readonly Dictionary<AllianceResourceType, string> AllianceResourceIcons = new Dictionary<AllianceResourceType, string>(EnumComparer.AllianceResourceType);
		public readonly Dictionary<AllianceResearchType, Research> AllianceResearches = new Dictionary<AllianceResearchType, Research>(EnumComparer.AllianceResearchType);
		public readonly Dictionary<int, AllianceCityRecipe> AllianceCityRecipes = new Dictionary<int, AllianceCityRecipe>();
		public readonly Dictionary<int, Counselor> Counselors = new Dictionary<int, Counselor>();
		public readonly Dictionary<int, CounselorQualityInfo> CounselorQualities = new Dictionary<int, CounselorQualityInfo>();
		public readonly Dictionary<int, CounselorSkillTree> CounselorSkills = new Dictionary<int, CounselorSkillTree>();
		/// <summary>
		/// Effects grouped by bonus type; every effect placed here is also stored by id in Effects.
		/// </summary>
		public readonly Dictionary<EffectBonusType, List<Effect>> GroupedEffects = new Dictionary<EffectBonusType, List<Effect>>(EnumComparer.EffectBonusType);
		public readonly Dictionary<int, Effect> Effects = new Dictionary<int, Effect>();
		public readonly Dictionary<int, EffectDignity> EffectDignities = new Dictionary<int, EffectDignity>();
		public readonly Dictionary<int, Ace> Aces = new Dictionary<int, Ace>();
		public readonly Dictionary<PantheonType, Pantheon> Pantheons = new Dictionary<PantheonType, Pantheon>(EnumComparer.PantheonType);
		public readonly Dictionary<int, RouletteSet> RouletteSets = new Dictionary<int, RouletteSet>();

		/// <summary>
		/// Taken from the top-level "version" number before any table is parsed.
		/// </summary>
		public int Version { get; private set; }
		/// <summary>
		/// Built from the whole JSON tree by ParseAllianceCity, so it stays null until Parse has
		/// run.
		/// </summary>
		public AllianceCity AllianceCity { get; private set; }

		/// <summary>
		/// Takes the buffer by ref so that setting it to null clears the caller's variable as well.
		/// Once the tree has been built, the raw bytes can then be collected. After this call the
		/// caller's array reference is null.
		/// </summary>
		public void Parse(ref byte[] content)
		{
			JSONNode json = JSON.Parse(content);

			// Release memory by clearing the content
			content = null;

			// Call GC
			CoreBase.GCCollect();

			// Read on the calling thread before any job is started.
			Version = json["version"].AsInt;

			// Each CreateThread call wraps one job. Methods inside a job run in the order written,
			// and separate jobs may run at the same time. The parse methods are grouped so that
			// each one writes only its own collections. Within a job, later steps can rely on
			// earlier ones having finished, but a step cannot rely on another job's tables.
			List<ThreadObject> threads = new List<ThreadObject>
			{
				CreateThread(() => { ParseArmors(json); }),
				CreateThread(() => { ParseBuildings(json); }),
				CreateThread(() => {
					ParseQuests(json);
				}),
				CreateThread(() => { ParseResearch(json); }),
				CreateThread(() => { ParseUnits(json); }),
				CreateThread(() => { ParseJewels(json); }),
				CreateThread(() => { ParseRunesAndRuneFragments(json); }),
				CreateThread(() =>
				{
					ParseHeroSkills(json);
					ParseItems(json);
					ParseLocations(json);
					ParseMaterials(json);
				}),

                // Alliance City
                CreateThread(() =>
				{
					// Runs first in this job, before the alliance building, placement, icon,
					// research and recipe tables are filled.
					ParseAllianceCity(json);
					ParseAllianceCityBuildings(json);
					ParseAllianceCityBuildingsPlacement(json);
					ParseAllianceResourceIcons(json);
					ParseAllianceResearches(json);
					ParseAllianceCityRecipeResearch(json);
				}),

				CreateThread(() =>
				{
					// Runs before ParseEffects and ParseUnitImproves, which come later in this
					// job.
					ParseCounselors(json);
					ParseCounselorQualities(json);
					ParseCounselorSkills(json);
					ParseEffects(json);
					ParseEffectDignities(json);
					ParseUnitImproves(json);
				}),

				CreateThread(() =>
				{
					// The largest group. Each method here fills independent tables one after
					// another on a single job.
					ParseBuildingsPlacement(json);
					ParseCity(json);
					ParseCitySkins(json);
					ParseHeroLevels(json);
					ParseStoneAmount(json);
					ParseBoostCategories(json);
					ParseBoostTypes(json);
					ParseVipLevels(json);
					ParseClientSettings(json);
					ParseCommonConstants(json);
					ParseDignities(json);
					ParseHeroSkins(json);
					ParseHeroSkillsCategories(json);
					ParseCrests(json);
					ParseBonusCategories(json);
					ParseDailyAwards(json);
					ParseAttackPriorityForClients(json);
					ParseAlliancePositionsIcons(json);
					ParseDailyLoginAwards(json);
					ParseAssaultTimers(json);
					ParseProtectionsIcons(json);
					ParseWonders(json);
					ParseAttackSeriesBonuses(json);
					ParseHelpReuqestCount(json);
					ParseHeroSets(json);
					ParseHeroSkinBonuses(json);
				}),

				CreateThread(() => 
				{
					// Reads the aces, pantheons and roulette sets on a separate job.
					ParseAces(json);
					ParsePantheons(json);
					ParseRouletteSets(json);
				}),
			};


			// Blocks until every job has finished, so when Parse returns all tables are populated.
			// The JSON tree can only be dropped after this point, because jobs still read it until
			// they finish.
			foreach (var thread in threads)
			{
				thread.Join();
			}

			// Release memory
			json = null;

			// Call GC
			CoreBase.GCCollect();
		}

		/// <summary>
		/// Wraps ThreadHelper.CreateJob and returns the handle that Parse keeps in its list and
		/// later joins.
		/// </summary>
		private ThreadObject CreateThread(Action action)
		{
			return ThreadHelper.CreateJob(action);
		}

		/// <summary>
		/// Reads an array of key/value integer pairs. Add throws if the same key appears twice.
		/// </summary>
		private void ParseHelpReuqestCount(JSONNode json)
		{
			var root = json["helpRequestCount"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				HelpRequestCount.Add(item["key"].AsInt, item["value"].AsInt);
			}
		}

		/// <summary>
		/// Looks a constant up in Commons and returns its Value, or 0 when the key was never
		/// loaded. Callers therefore cannot tell a missing constant from one set to 0.
		/// </summary>
		public float GetConstant(CommonConstants c) {
			return Commons.ContainsKey(c) ? Commons[c].Value : 0;
		}

		/// <summary>
		/// Maps each key to a float taken from "bonus". A repeated key makes Add throw.
		/// </summary>
		private void ParseAttackSeriesBonuses(JSONNode json)
		{
			var root = json["attackSeriesBonuses"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				AttackSeriesBonuses.Add(item["key"].AsInt, item["bonus"].AsFloat);
			}
		}

		/// <summary>
		/// Maps timerId to a duration in seconds, for example {"timerId":1,"seconds":300} gives
		/// AssaultTimers[1] = 300.
		/// </summary>
		private void ParseAssaultTimers(JSONNode json)
		{
			var root = json["assaultTimer"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				AssaultTimers.Add(item["timerId"].AsInt, item["seconds"].AsInt);
			}
		}
		
		/// <summary>
		/// Each entry is built as a CityBuilding and stored under its Id in the Building-typed
		/// table. A repeated Id throws from Add.
		/// </summary>
		private void ParseBuildings(JSONNode json)
		{
			var root = json["buildings"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var building = new CityBuilding(item);
				Buildings.Add(building.Id, building);
			}
		}
		
		/// <summary>
		/// Uses the indexer, so a repeated Id keeps the last entry instead of throwing.
		/// </summary>
		private void ParseBuildingsPlacement(JSONNode json)
		{
			var root = json["buildingPlacements"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var building = new BuildingPlacement(item);
				BuildingsPlacement[building.Id] = building;
			}
		}

		/// <summary>
		/// Reads the nested common.city array and returns quietly if either level is absent,
		/// leaving City empty.
		/// </summary>
		private void ParseCity(JSONNode json)
		{
			JSONNode common = json["common"];
			if(common == null) {
				return;
			}

			JSONNode city = common["city"];
			if(city == null) {
				return;
			}

			// Each element is built into a City object and stored under its Id, with later
			// duplicates overwriting earlier ones.
			var root = city.AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var itemCity = new City(item);
				this.City[itemCity.Id] = itemCity;
			}
		}
		
		private void ParseCitySkins(JSONNode json)
		{
			var root = json["citySkins"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var itemSkin = new CityBoostSkin(item);
				CitySkins[itemSkin.Id] = itemSkin;
			}
		}
		
		/// <summary>
		/// Keyed by the location's Type rather than by a numeric id, so there is one Location per
		/// type and later entries replace earlier ones.
		/// </summary>
		private void ParseLocations(JSONNode json)
		{
			var root = json["locations"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var location = new Location(item);
				Location[location.Type] = location;
			}
		}

		private void ParseItems(JSONNode json)
		{
			var root = json["items"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var itemInstance = new Item(item);
				Items[itemInstance.Id] = itemInstance;
			}
		}

		private void ParseResearch(JSONNode json)
		{
			var root = json["researches"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var research = new Research(item);
				Research[research.Type] = research;
			}
		}
		
		/// <summary>
		/// Only units whose Enabled flag is set are stored, so a disabled unit id is absent from
		/// Units rather than present and flagged off.
		/// </summary>
		private void ParseUnits(JSONNode json)
		{
			var root = json["units"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var unitInstance = new Unit(item);

				if (unitInstance.Enabled) {
					Units[unitInstance.Id] = unitInstance;
				}
			}
		}
		
		private void ParseHeroLevels(JSONNode json)
		{
			var root = json["heroLevels"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var hero = new HeroLevel(item);
				HeroLevels[hero.Id] = hero;
			}
		}

		private void ParseHeroSkills(JSONNode json)
		{
			var root = json["heroSkills"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var hero = new HeroSkill(item);
				HeroSkills[hero.Id] = hero;
			}
		}

		/// <summary>
		/// Builds each quest through QuestBase.Create instead of a constructor, and returns early
		/// when "quests" does not yield an array.
		/// </summary>
		private void ParseQuests(JSONNode json)
		{
			var root = json["quests"].AsArray;

			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var quest = QuestBase.Create(item);

				Quests[quest.Id] = quest;
			}
		}
		
		/// <summary>
		/// Keyed by MaterialId; a repeated id keeps the last material.
		/// </summary>
		private void ParseMaterials(JSONNode json)
		{
			var root = json["materials"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var material = new Material(item);
				Materials[material.MaterialId] = material;
			}
		}

		/// <summary>
		/// Reads the "jewelries" array and stores each Jewel under its Type value, overwriting on
		/// repeats.
		/// </summary>
		private void ParseJewels(JSONNode json)
		{
			var root = json["jewelries"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var jewel = new Jewel(item);
				Jewels[jewel.Type] = jewel;
			}
		}

		/// <summary>
		/// Loads runes, then rune fragments, then links the two. If "runes" is absent, nothing is
		/// loaded, including fragments. If "runeFragments" is absent, the runes stay loaded but the
		/// linking step is skipped. The nodes are indexed directly rather than through AsArray.
		/// </summary>
		private void ParseRunesAndRuneFragments(JSONNode json)
		{
			var node = json["runes"];
			if (node == null) {
				return;
			}

			var root = node;
			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var rune = new Rune(item);
				Runes[rune.Type] = rune;
			}

			node = json["runeFragments"];
			if (node == null) {
				return;
			}

			root = node;
			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var runeFragment = new RuneFragment(item);
				RuneFragments[runeFragment.Type] = runeFragment;
			}

			// Runs only after both tables are complete. For every rune that has a FragmetPrice, it
			// stores a back-reference to that rune on the fragment named by the price's
			// FragmentType. The dictionary indexer throws KeyNotFoundException if that fragment
			// type was not loaded.
			foreach (var rune in Runes.Values) {
				if (rune.FragmetPrice != null) {
					RuneFragments[rune.FragmetPrice.FragmentType].Rune = rune;
				}
			}
		}
		
		/// <summary>
		/// Reads "jewelryAmounts" and keys each StoneAmount by its ClassType.
		/// </summary>
		private void ParseStoneAmount(JSONNode json)
		{
			var root = json["jewelryAmounts"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var stone = new StoneAmount(item);
				StoneAmounts[stone.ClassType] = stone;
			}
		}

		/// <summary>
		/// Stores only armors whose "enabled" flag is true.
		/// </summary>
		private void ParseArmors(JSONNode json)
		{
			var root = json["armors"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				// Checks the flag on the raw JSON before building the Armor, so disabled entries
				// are never constructed.
				if (!item["enabled"].AsBool) {
					continue;
				}

				var armor = new Armor(item);
				Armors[armor.Id] = armor;
			}
		}

		/// <summary>
		/// Each entry feeds two tables. For example, {boostType:5, category:2, subCategory:7}
		/// stores BoostCategories[5] = 2 and appends 5 to BoostSubCategories[7]. A boost type that
		/// repeats makes the first Add throw.
		/// </summary>
		private void ParseBoostCategories(JSONNode json)
		{
			var root = json["boostCategories"].AsArray;

			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				BoostType boostType = (BoostType)item["boostType"].AsInt;
				BoostCategory boostCategory = (BoostCategory)item["category"].AsInt;
				BoostCategories.Add(boostType, boostCategory);

				BoostSubcategory boostSubCategory = (BoostSubcategory)item["subCategory"].AsInt;
				// Creates the list the first time a subcategory is seen, so every list in the map
				// has at least one entry.
				if (!BoostSubCategories.ContainsKey(boostSubCategory)) {
					BoostSubCategories.Add(boostSubCategory, new List<BoostType>());
				}
				BoostSubCategories[boostSubCategory].Add(boostType);
			}
		}

		/// <summary>
		/// Keys each BoostTypeInfo by its Type and returns early if "boostTypes" does not yield an
		/// array.
		/// </summary>
		private void ParseBoostTypes(JSONNode json)
		{
			var root = json["boostTypes"].AsArray;

			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				var boostTypeInfo = new BoostTypeInfo(item);

				BoostTypes.Add(boostTypeInfo.Type, boostTypeInfo);
			}
		}

		/// <summary>
		/// Reads the "vipStatuses" array into VipLevels by Id; a repeated Id throws from Add.
		/// </summary>
		private void ParseVipLevels(JSONNode json)
		{
			var root = json["vipStatuses"].AsArray;

			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var vipLevel = new VipLevel(item);

				VipLevels.Add(vipLevel.Id, vipLevel);
			}
		}

		/// <summary>
		/// Hands the whole tree to ClientSettings, which selects its own keys.
		/// </summary>
		private void ParseClientSettings(JSONNode json)
		{
			ClientSettings.Parse(json);
		}

		/// <summary>
		/// Stores each constant under its Key and overwrites on repeats. These entries are what
		/// GetConstant looks up.
		/// </summary>
		private void ParseCommonConstants(JSONNode json)
		{
			var root = json["commons"].AsArray;

			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var constant = new CommonConstantItem(item);

				Commons[constant.Key] = constant;
			}
		}

		/// <summary>
		/// Clears the table first, then walks each hero entry's "skins" array and groups every skin
		/// by Fraction, then by Id. Skins from different heroes that share a Fraction end up in the
		/// same inner map.
		/// </summary>
		private void ParseHeroSkins(JSONNode json)
		{
			HeroSkins.Clear();
			var root = json["heroSkins"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				var skins = item["skins"].AsArray;
				var skinsCount = skins.Count;
				for (int j = 0; j < skinsCount; ++j) {
					var current = new HeroSkin(skins[j]);

					// Creates the inner map the first time a Fraction appears. The capacity of 20
					// only sizes the initial allocation and does not limit the count.
					if (!HeroSkins.ContainsKey(current.Fraction)) {
						HeroSkins[current.Fraction] = new Dictionary<int, HeroSkin>(20);
					}

					HeroSkins[current.Fraction][current.Id] = current;
				}
			}
		}

		/// <summary>
		/// Reads "dailyAwards" into Awards by Id, with later duplicates replacing earlier ones.
		/// </summary>
		private void ParseDailyAwards(JSONNode json)
		{
			var root = json["dailyAwards"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				var award = new Award(item);

				Awards[award.Id] = award;
			}
		}

		/// <summary>
		/// The source key is "dailyLoginBonuses", but the results go into LoginAwards by Id.
		/// </summary>
		private void ParseDailyLoginAwards(JSONNode json)
		{
			var root = json["dailyLoginBonuses"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				var award = new LoginAward(item);

				LoginAwards[award.Id] = award;
			}
		}

		/// <summary>
		/// Keys each Dignity by its DignityId; a duplicate id throws from Add.
		/// </summary>
		private void ParseDignities(JSONNode json)
		{
			var root = json["dignities"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				var dignity = new Dignity(item);

				Dignities.Add(dignity.Id, dignity);
			}
		}

		/// <summary>
		/// Reads the "wonderType" array; a repeated wonder Id throws from Add.
		/// </summary>
		private void ParseWonders(JSONNode json)
		{
			var root = json["wonderType"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				var wonder = new Wonder(item);

				Wonders.Add(wonder.Id, wonder);
			}
		}

		/// <summary>
		/// Inverts an object of category arrays. For example, {"3":[1,2]} gives
		/// HeroSkillsCategories[1] = 3 and [2] = 3. A non-numeric key makes Convert.ToInt32 throw,
		/// and a skill type listed under two categories makes Add throw.
		/// </summary>
		private void ParseHeroSkillsCategories(JSONNode json)
		{
			HeroSkillsCategories.Clear();

			JSONNode root = json["skillCategories"];
			if(root == null) {
				return;
			}

			// Returns without loading anything when the node reports no key set.
			IEnumerable<string> keys = root.GetKeys();
			if(keys == null) {
				return;
			}

			foreach (string key in keys)
			{
				JSONNode node = root[key];

				if (node == null) {
					continue;
				}

				var skillId = Convert.ToInt32(key);

				var arr = node.AsArray;
				for (int i = 0; i < arr.Count; ++i)
				{
					// Each array element is read as text through Value and then converted to an
					// integer, so both numeric and numeric-string elements are accepted.
					var current = (HeroSkillsType)Convert.ToInt32(arr[i].Value);
					HeroSkillsCategories.Add(current, skillId);
				}
			}
		}

		/// <summary>
		/// Loads crest icons and then color forms from allianceCrestParts. If "icons" is missing,
		/// the method returns before reading colors, even when "colorForms" exists.
		/// </summary>
		private void ParseCrests(JSONNode json)
		{
			JSONNode root = json["allianceCrestParts"];
			if(root == null) {
				return;
			}

			var arr = root["icons"].AsArray;

			if (arr == null) {
				return;
			}

			for (int i = 0, count = arr.Count; i < count; ++i) {
				var item = arr[i];

				// Icons and colors are stored in separate tables as ICrest, built from CrestIcon
				// and CrestColor respectively.
				var icon = new CrestIcon(item);
				AllianceCrestsIcons.Add(icon.Id, icon);
			}

			arr = root["colorForms"].AsArray;

			if (arr == null) {
				return;
			}

			for (int i = 0, count = arr.Count; i < count; ++i) {
				var item = arr[i];

				var color = new CrestColor(item);
				AllianceCrestsColors.Add(color.Id, color);
			}
		}

		/// <summary>
		/// Maps each bonus type to its category number. A repeated bonus type throws from Add.
		/// </summary>
		private void ParseBonusCategories(JSONNode json)
		{
			var root = json["bonusCategories"].AsArray;

			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				var bonusType = (BonusType)item["bonusType"].AsInt;
				var category = (BonusCategory)item["category"].AsInt;

				Bonuses.Add(bonusType, category);
			}
		}

		/// <summary>
		/// Keys each AttackPriority by its unit Type, one entry per type; a repeat throws from Add.
		/// </summary>
		private void ParseAttackPriorityForClients(JSONNode json)
		{
			var root = json["attackPriorityForClients"].AsArray;

			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				var priority = new AttackPriority(item);
				AttackPriorities.Add(priority.Type, priority);
			}
		}

		/// <summary>
		/// Maps a ProtectionType, taken from "_id", to the "url" node converted to a string.
		/// </summary>
		private void ParseProtectionsIcons(JSONNode json)
		{
			var root = json["protectionsUrl"].AsArray;

			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				var id = (ProtectionType)item["_id"].AsInt;
				var url = item["url"];

				ProtectionsIcons.Add(id, url);
			}
		}

		/// <summary>
		/// Walks clientSettings.AlianceIcons by count and builds names rather than reading keys.
		/// With 3 children, it reads Icon1, Icon2 and Icon3 and stores them under 1, 2 and 3. A
		/// child named differently is not picked up by this lookup.
		/// </summary>
		private void ParseAlliancePositionsIcons(JSONNode json)
		{
			var root = json["clientSettings"];

			if (root == null) {
				return;
			}

			var icons = root["AlianceIcons"];

			if (icons == null) {
				return;
			}

			for (int i = 0, count = icons.Count; i < count; ++i) {
				var key = i + 1;
				AlliancePositinsIcons.Add(key, icons["Icon" + key]);
			}
		}

		/// <summary>
		/// The AllianceCity constructor is given the whole tree and picks out its own data.
		/// </summary>
		private void ParseAllianceCity(JSONNode json)
		{
			AllianceCity = new AllianceCity(json);
		}
		
		/// <summary>
		/// The source key contains a space and is used exactly as written. A repeated building Id
		/// throws from Add.
		/// </summary>
		private void ParseAllianceCityBuildings(JSONNode json)
		{
			var root = json["alliance buildings"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var building = new AllianceCityBuilding(item);
				AllianceCityBuildings.Add(building.Id, building);
			}
		}
		
		/// <summary>
		/// Alliance placements are built with the same BuildingPlacement type as city placements
		/// but go into their own table.
		/// </summary>
		private void ParseAllianceCityBuildingsPlacement(JSONNode json)
		{
			var root = json["allianceBuildingPlacements"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var building = new BuildingPlacement(item);
				AllianceCityBuildingPlacements[building.Id] = building;
			}
		}

		/// <summary>
		/// Tries every defined AllianceResourceType and looks for a child named by its numeric
		/// value. For example, a type with value 2 is looked up as "2". Types without a matching
		/// child are simply not added.
		/// </summary>
		private void ParseAllianceResourceIcons(JSONNode json)
		{
			var root = json["clientSettings"];

			if (root == null) {
				return;
			}

			var icons = root["AllianceResourceIcons"];

			if (icons == null) {
				return;
			}

			foreach (AllianceResourceType type in Enum.GetValues(typeof(AllianceResourceType))) {
				var key = ((int)type).ToString();
				if (icons.ContainsKey(key)) {
					AllianceResourceIcons.Add(type, icons[key]);
				}
			}
		}
		
		/// <summary>
		/// Uses the Research type with its extra flag set to true and keys the results by
		/// AllianceResearchType, separate from the city Research table.
		/// </summary>
		private void ParseAllianceResearches(JSONNode json)
		{
			var root = json["allianceResearches"].AsArray;

			for (int i = 0; i < root.Count; ++i) {
				var item = root[i];
				var research = new Research(item, true);
				AllianceResearches[research.AllianceResearchType] = research;
			}
		}

		/// <summary>
		/// Reads "allianceCityRecipeResearches" into AllianceCityRecipes by Id; a repeat throws
		/// from Add.
		/// </summary>
		private void ParseAllianceCityRecipeResearch(JSONNode json)
		{
			var root = json["allianceCityRecipeResearches"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var recipe = new AllianceCityRecipe(item);
				AllianceCityRecipes.Add(recipe.Id, recipe);
			}
		}

		/// <summary>
		/// Keyed by SetId, with later duplicates replacing earlier ones.
		/// </summary>
		private void ParseHeroSets(JSONNode json)
		{
			var root = json["heroSets"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var set = new HeroSet(item);
				HeroSets[set.SetId] = set;
			}
		}

		/// <summary>
		/// Reads "heroBonuses" and keys each entry by SkinId, one bonus entry per skin.
		/// </summary>
		private void ParseHeroSkinBonuses(JSONNode json)
		{
			var root = json["heroBonuses"].AsArray;
			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var bonus = new HeroSkinBonuses(item);
				HeroSkinBonuses[bonus.SkinId] = bonus;
			}
		}

		/// <summary>
		/// Counselors, qualities and skill trees are three separate tables. The skill trees are
		/// keyed by CounselorId rather than by their own id.
		/// </summary>
		private void ParseCounselors(JSONNode json)
		{
			var root = json["counselors"].AsArray;
			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				Counselor counselor = new Counselor(root[i]);
				Counselors[counselor.Id] = counselor;
			}
		}

		private void ParseCounselorQualities(JSONNode json)
		{
			var root = json["counselorQualities"].AsArray;
			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var quality = new CounselorQualityInfo(root[i]);
				CounselorQualities[quality.Id] = quality;
			}
		}

		private void ParseCounselorSkills(JSONNode json)
		{
			var root = json["counselorSkills"].AsArray;
			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var skills = new CounselorSkillTree(root[i]);
				CounselorSkills[skills.CounselorId] = skills;
			}
		}
		
		/// <summary>
		/// Builds each effect through Effect.Create and skips entries for which it returns null.
		/// Every kept effect is stored twice: once by id, and once appended to its BonusType group.
		/// </summary>
		private void ParseEffects(JSONNode json)
		{
			var root = json["effects"].AsArray;
			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var effect = Effect.Create(root[i]);
				if (effect == null) {
					continue;
				}

				// Creates the group list when a bonus type first appears, so lists are never
				// empty.
				if (!GroupedEffects.ContainsKey(effect.BonusType)) {
					GroupedEffects[effect.BonusType] = new List<Effect>();
				}

				GroupedEffects[effect.BonusType].Add(effect);
				// The indexer lets a later effect with the same Id replace the earlier one in
				// Effects, while both stay in the grouped list.
				Effects[effect.Id] = effect;
			}
		}

		/// <summary>
		/// Reads the "newDignities" array into EffectDignities; a repeated Id throws from Add.
		/// </summary>
		private void ParseEffectDignities(JSONNode json)
		{
			var root = json["newDignities"].AsArray;
			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var effectDignity = new EffectDignity(item);
				EffectDignities.Add(effectDignity.Id, effectDignity);
			}
		}

		/// <summary>
		/// Fills four related tables. Improves go by id and grouped by unit type, then ratios and
		/// icons come from their own optional arrays. An absent "unitsImproves" returns before
		/// ratios and icons are read.
		/// </summary>
		private void ParseUnitImproves(JSONNode json)
		{
			var root = json["unitsImproves"].AsArray;

			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];

				var unitImprove = new UnitImprove(item);

				UnitImproves.Add(unitImprove.Id, unitImprove);

				if (!UnitImprovesByType.ContainsKey(unitImprove.UnitType)) {
					UnitImprovesByType[unitImprove.UnitType] = new UnitImproveCategoryGroup();
				}
				UnitImprovesByType[unitImprove.UnitType].Add(unitImprove);
			}

			// Each group is sorted only after all improves have been added, so the final order
			// does not depend on input order.
			foreach (var improveGroup in UnitImprovesByType) {
				improveGroup.Value.Sort();
			}

			var ratios = json["unitsImprovesPriceRatios"].AsArray;
			if (ratios != null) {
				// Entries are enumerated directly from the node, and repeated _id values keep the
				// last ratio.
				foreach (JSONNode ratio in ratios) {
					UnitImproveRatios[ratio["_id"].AsInt] = ratio["ratio"].AsDouble;
				}
			}

			var icons = json["unitTypesImproveIcons"].AsArray;
			if (icons != null) {
				foreach (JSONNode iconData in icons) {
					// The numeric "unitType" is cast to UnitType, and the icon text is taken
					// through Value.
					UnitTypeImproveIcons[(UnitType)iconData["unitType"].AsInt] = iconData["icon"].Value;
				}
			}
		}

		/// <summary>
		/// Reads "aces" and keys each Ace by Id, overwriting on repeats.
		/// </summary>
		private void ParseAces(JSONNode json) {
			var root = json["aces"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var ace = new Ace(item);
				Aces[ace.Id] = ace;
			}
		}
		
		/// <summary>
		/// Keys each Pantheon by its Type, one per type.
		/// </summary>
		private void ParsePantheons(JSONNode json) {
			var root = json["pantheons"].AsArray;

			for (int i = 0, count = root.Count; i < count; ++i) {
				var item = root[i];
				var pantheon = new Pantheon(item);
				Pantheons[pantheon.Type] = pantheon;
			}
		}

		/// <summary>
		/// Returns early when "rouletteSets" does not yield an array; otherwise it keys each set by
		/// Id.
		/// </summary>
		private void ParseRouletteSets(JSONNode json) {
			var root = json["rouletteSets"].AsArray;
			if (root == null) {
				return;
			}

			for (int i = 0, count = root.Count; i < count; ++i) {
				var set = new RouletteSet(root[i]);
				RouletteSets[set.Id] = set;
			}
		}

		/// <summary>
		/// Shared helper for code that reads nodes carrying a fraction. It returns fractionId as an
		/// int, or 0 when the key is absent, so a missing fraction and fraction 0 look the same.
		/// </summary>
		public static int GetFraction(JSONNode node) {
			return node.ContainsKey("fractionId") ? node["fractionId"].AsInt : 0;
		}
	}
}
