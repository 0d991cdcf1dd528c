/*
 * Reads hero data from dictionary JSON: skills with their levels, point sets, skins and per-skin
 * effect bonuses. HeroSkill builds one HeroLevel per entry of its levels array, indexes the levels
 * by id and tracks the highest id. Only level 1 gets the skill's obtains container; every other
 * level gets null. TryGetLevelById exposes the levels through the skill-level interface.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
	public class HeroLevel : Level, IHumanSkillLevel
	{
		public HeroLevel(JSONNode data) : base(data)
		{
			LevelId = data["levelId"].AsInt;			
			PointsMonstr = data["pointsMonstr"].AsInt;
			Value = data["value"].AsFloat;
		}

		public int LevelId { get; private set; }

		public int PointsMonstr { get; private set; }

		public float Value { get; private set; }

		/// <summary>
		/// With no argument Obtains is set to null; otherwise it is parsed from the given node
		/// under the obtainsContainer key.
		/// </summary>
		public void InitObtains(JSONNode data = null)
		{
			Obtains = data != null ? Obtains.Parse(data, "obtainsContainer") : null;
		}
	}

	public class HeroSet
	{
		public HeroSet(JSONNode data)
		{
			SetId = data["setId"].AsInt;
			RequeredPoints = data["requeredPoints"].AsInt;
		}

		public int SetId { get; private set; }

		public float RequeredPoints { get; private set; }
	}

	public class HeroSkill : IHumanSkill
	{
		public Dictionary<int, HeroLevel> Levels = new Dictionary<int, HeroLevel>();

		public HeroSkill(JSONNode data)
		{
			Id = data["id"].AsInt;
			Type = (HeroSkillsType)data["skillType"].AsInt;
			Category = (HeroSkillCategory)data["Category"].AsInt;
			Icon = data["icon"].Value;
			var jsNode = data["levels"].AsArray;
			// Without a levels array the constructor stops here, which leaves MaxLevel at 0 and
			// IsPercentValue false.
			if (jsNode == null)
				return;

			foreach (var val in jsNode)
			{
				var level = new HeroLevel(val);
				// A repeated level id replaces the earlier level. MaxLevel stays the largest id
				// seen, so ids 1, 2 and 5 give 5.
				Levels[level.Id] = level;
				MaxLevel = System.Math.Max(MaxLevel, level.Id);
				if (level.Id == 1)
					level.InitObtains(data["obtainsContainer"]);
				else
					level.InitObtains();
			}

			// Melee and ranged damage skills use flat values; all other skill types use
			// percentages.
			switch (Type)
			{
				case HeroSkillsType.MeleeDamage:
				case HeroSkillsType.RangedDamage:
					IsPercentValue = false;
					break;
				default:
					IsPercentValue = true;
					break;
			}
		}

		public int Id { get; private set; }

		public HeroSkillsType Type { get; private set; }

		public HeroSkillCategory Category { get; private set; }

		public string Icon { get; private set; }

		public int MaxLevel { get; private set; }

		public bool IsPercentValue { get; private set; }

		public override string ToString()
		{
			return "HeroSkill: Id = " + Id + " Type = " + Type + " Icon = " + Icon;
		}

		/// <summary>
		/// When the id is absent, this returns false and sets level to null.
		/// </summary>
		public bool TryGetLevelById(int levelId, out IHumanSkillLevel level)
		{
			HeroLevel lvl;
			var result = Levels.TryGetValue(levelId, out lvl);
			level = lvl;
			return result;
		}
	}

	public class HeroSkin
	{
		public HeroSkin(JSONNode data)
		{
			Id = data["skinId"].AsInt;
			Fraction = Dictionary.GetFraction(data);
			Sex = (HeroSexType)data["sex"].AsInt;
			Icon = data["icon"];
			Model = data["model"];
			Preview = data["preview"];
			SkinType = (HeroSkinType)data["skinType"].AsInt;
		}

		public int Id { get; private set; }

		public int Fraction { get; private set; }

		public HeroSexType Sex { get; private set; }

		public string Icon { get; private set; }

		public string Model { get; private set; }

		public string Preview { get; private set; }

		public HeroSkinType SkinType { get; private set; }
	}

	public class HeroSkinBonuses
	{
		public HeroSkinBonuses(JSONNode data)
		{
			SkinId = data["skinId"].AsInt;
			Bonuses = new List<EffectBonus>();
			// Each entry becomes an EffectBonus whose Effect is looked up lazily by effect id.
			foreach (var val in data["effects"].AsArray)
				Bonuses.Add(new EffectBonus(val));
		}

		public int SkinId { get; private set; }

		public List<EffectBonus> Bonuses { get; private set;} 
	}
}
