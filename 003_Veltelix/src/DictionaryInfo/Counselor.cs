using System.Collections.Generic;
using Braredex.Vikings.Server.API.Counselor;
using SimpleJson;

namespace DictionaryInfo
{
	/// <summary>
	/// A counselor of the "counselors" section: its levels keyed by level id, and what each
	/// quality gives (its "qualities", keyed by quality). MaxQuality is the highest quality listed.
	/// </summary>
	public class Counselor
	{
		public readonly Dictionary<int, CounselorLevel> Levels = new Dictionary<int, CounselorLevel>();
		public readonly Dictionary<CounselorQuality, CounselorQualityUpgradeInfo> QualityUpgrades = new Dictionary<CounselorQuality, CounselorQualityUpgradeInfo>(EnumComparer.CounselorQuality);

		public Counselor(JSONNode data)
		{
			Id = data["_id"].AsInt;
			Name = data["name"].Value;
			Icon = data["icon"].Value;
			Model = data["model"].Value;
			StartQuality = (CounselorQuality)data["startQuality"].AsInt;
			MaxSpellPower = data["maxSpellPower"].AsInt;
			SpellPowerRestoreSpeed = data["spellPowerRestoreSpeed"].AsDouble;

			var levels = data["levels"].AsArray;
			if (levels != null) {
				foreach (JSONNode level in levels) {
					var counselorLevel = new CounselorLevel(level);
					Levels[counselorLevel.Id] = counselorLevel;
				}
			}

			MaxQuality = StartQuality;
			var qualities = data["qualities"].AsArray;
			if (qualities != null) {
				foreach (JSONNode quality in qualities) {
					var upgrade = new CounselorQualityUpgradeInfo(quality);
					QualityUpgrades[upgrade.Quality] = upgrade;
					if (upgrade.Quality > MaxQuality) {
						MaxQuality = upgrade.Quality;
					}
				}
			}
		}

		public int Id { get; private set; }

		public string Name { get; private set; }

		public string Icon { get; private set; }

		public string Model { get; private set; }

		public CounselorQuality StartQuality { get; private set; }

		public CounselorQuality MaxQuality { get; private set; }

		public int MaxSpellPower { get; private set; }

		/// <summary>
		/// Spell power restored per second before bonuses.
		/// </summary>
		public double SpellPowerRestoreSpeed { get; private set; }
	}

	/// <summary>
	/// One counselor level; the xp needed is the Level's Xp.
	/// </summary>
	public class CounselorLevel : Level
	{
		public CounselorLevel(JSONNode data) : base(data)
		{
		}
	}

	/// <summary>
	/// What one quality of a counselor gives: the level cap, the next quality, the item and obtains
	/// that buy it, and the passive skills keyed by their effect id.
	/// </summary>
	public class CounselorQualityUpgradeInfo
	{
		public readonly Dictionary<int, CounselorPassiveSkill> PassiveSkills = new Dictionary<int, CounselorPassiveSkill>();

		public CounselorQualityUpgradeInfo(JSONNode data)
		{
			Quality = (CounselorQuality)data["quality"].AsInt;
			// Without a next quality the quality points at itself.
			NextQuality = data.ContainsKey("nextQuality") ? (CounselorQuality)data["nextQuality"].AsInt : Quality;
			MaxLevel = data["maxLevel"].AsInt;
			PriceItemId = data["priceItemId"].AsInt;
			Obtains = Obtains.Parse(data, "obtainsContainer");

			var skills = data["passiveSkills"].AsArray;
			if (skills != null) {
				foreach (JSONNode skill in skills) {
					var passiveSkill = new CounselorPassiveSkill(skill);
					PassiveSkills[passiveSkill.EffectId] = passiveSkill;
				}
			}
		}

		public CounselorQuality Quality { get; private set; }

		public CounselorQuality NextQuality { get; private set; }

		public int MaxLevel { get; private set; }

		public int PriceItemId { get; private set; }

		public Obtains Obtains { get; private set; }
	}
}
