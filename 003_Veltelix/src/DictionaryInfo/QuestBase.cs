/*
 * Quest definition read from JSON, with a factory that chooses a subclass by quest type and a
 * constructor that fills the shared fields and builds the award list. Subclasses add the one or
 * two fields their type needs after this constructor runs.
 */
using System.Collections.Generic;

namespace DictionaryInfo
{
	public class QuestBase
	{
		/// <summary>
		/// Awards in build order: the power award first, then the presents in array order.
		/// </summary>
		public readonly List<AwardBase> Awards = new List<AwardBase>(); 

		public QuestBase(SimpleJson.JSONNode data)
		{
			Id = data["_id"].AsInt;
			RequiredQuestId = data["requeredQuestId"].AsInt;
			SortId = data["sortId"].AsInt;
			RecommendedSortId = data["recommendedSortId"].AsInt;
			Category = (Braredex.Vikings.Server.API.Dictionary.QuestCategory)data["category"].AsInt;
			Type = (Braredex.Vikings.Server.API.Dictionary.QuestType)data["questType"].AsInt;
			Power = data["power"].AsInt;
			Value = data["value"].AsLong;
			Enabled = data["isEnabled"].AsBool;
			Name = data["name"].Value;
			Icon = data["icon"].Value;

			// A power award is added only for positive power.
			if (Power > 0)
			{
				Awards.Add(new PowerAward(Power));
			}

			// Without a "presents" key the list holds at most the power award.
			if (data.ContainsKey("presents"))
			{
				SimpleJson.JSONArray presents = data["presents"].AsArray;
				for (int i = 0, imax = presents.Count; i < imax; i++)
				{
					SimpleJson.JSONNode present = presents[i];
					AwardBase award = AwardBase.Create(present);
					// Presents of types that Create doesn't know are skipped.
					if (award == null)
					{
						continue;
					}
					Awards.Add(award);

					// Each Xp present is followed by a counselor xp award from the same node, so
					// one present gives two entries; with power 10 and presents Xp 50 and Money
					// 100, the list is Power 10, Xp 50, CounselorXp 50, Money 100.
					if (award.Type == AwardType.Xp)
					{
						award = new CounselorXpAward(present);
						Awards.Add(award);
					}
				}
			}
		}

		public int Id { get; private set; }

		public int RequiredQuestId { get; private set; }

		public int SortId { get; private set; }

		public int RecommendedSortId { get; private set; }

		public Braredex.Vikings.Server.API.Dictionary.QuestCategory Category { get; private set; }

		public Braredex.Vikings.Server.API.Dictionary.QuestType Type { get; private set; }

		public long Value { get; private set; }

		public string Icon { get; private set; }

		public int Power { get; private set; }

		public bool Enabled { get; private set; }

		public string Name { get; private set; }

		public static QuestBase Create(SimpleJson.JSONNode data)
		{
			// Types with their own fields get a subclass; TaskComplete, the listed hero, alliance,
			// roulette, battle and craft types, and any other number all give a plain QuestBase.
			switch ((Braredex.Vikings.Server.API.Dictionary.QuestType)data["questType"].AsInt)
			{
				case Braredex.Vikings.Server.API.Dictionary.QuestType.Train:
					return new TrainQuest(data);
				case Braredex.Vikings.Server.API.Dictionary.QuestType.BuildingBuild:
					return new BuildQuest(data);
				case Braredex.Vikings.Server.API.Dictionary.QuestType.BuildingUpgrade:
					return new UpgradeQuest(data);
				case Braredex.Vikings.Server.API.Dictionary.QuestType.BuildingMultiUpgrade:
					return new MultiUpgrade(data);
				case Braredex.Vikings.Server.API.Dictionary.QuestType.TaskComplete:
					return new QuestBase(data);
				case Braredex.Vikings.Server.API.Dictionary.QuestType.ResearchLevel:
					return new ResearchQuest(data);
				case Braredex.Vikings.Server.API.Dictionary.QuestType.ResourceProduction:
					return new ResourceProductionQuest(data);
				case Braredex.Vikings.Server.API.Dictionary.QuestType.HeroLevel:
				case Braredex.Vikings.Server.API.Dictionary.QuestType.AllianceJoin:
				case Braredex.Vikings.Server.API.Dictionary.QuestType.CityRename:
				case Braredex.Vikings.Server.API.Dictionary.QuestType.HeroRename:
				case Braredex.Vikings.Server.API.Dictionary.QuestType.RouletteUse:
				case Braredex.Vikings.Server.API.Dictionary.QuestType.BattleWinCity:
				case Braredex.Vikings.Server.API.Dictionary.QuestType.BattleSpyCity:
				case Braredex.Vikings.Server.API.Dictionary.QuestType.BattleUnitsKill:
				case Braredex.Vikings.Server.API.Dictionary.QuestType.CraftArmor:
				case Braredex.Vikings.Server.API.Dictionary.QuestType.CraftMaterial:
					return new QuestBase(data);
				default:
					return new QuestBase(data);
			}
		}
	}
}
