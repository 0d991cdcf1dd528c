/*
 * Parses counselor skill definitions from JSON in three layers: a tree holds one counselor's
 * skills keyed by skill id, each skill holds its levels keyed by level id, and each level carries
 * a value and its obtain data. Skills expose their levels through IHumanSkill and resolve their
 * effect by id from the game's shared effect dictionary when asked. Both the tree and each skill
 * track the highest id they have seen.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class CounselorSkill : IHumanSkill
    {
        /// <summary>
        /// Keyed by level id; a repeated id keeps the last level parsed.
        /// </summary>
        public readonly Dictionary<int, CounselorSkillLevel> Levels = new Dictionary<int, CounselorSkillLevel>();

        public CounselorSkill(JSONNode data)
        {
            SkillId = data["_id"].AsInt;
            SkillsType = (CounselorSkillType) data["skillsType"].AsInt;
            Icon = data["icon"];

            EffectId = data["effectId"].AsInt;

            var levels = data["levels"].AsArray;
            // A missing levels array leaves Levels empty and MaxLevel at 0.
            if (levels != null)
            {
                foreach (JSONNode level in levels)
                {
                    var l = new CounselorSkillLevel(level);
                    Levels[l.LevelId] = l;
                    // MaxLevel is the highest level id seen, not the count; ids 1, 2 and 5 give 5.
                    // It never drops below 0, its starting value.
                    MaxLevel = Math.Max(MaxLevel, l.LevelId);
                }
            }

            Name = data["name"];
            // Category is read from the "preview" field.
            Category = (CounselorSkillCategory) data["preview"].AsInt;
        }

        public int SkillId { get; private set; }

        public CounselorSkillType SkillsType { get; private set; }

        public string Icon { get; private set; }

        public string Name { get; set; }

        public CounselorSkillCategory Category { get; private set; }

        public int MaxLevel { get; private set; }

        public int EffectId { get; private set; }

        /// <summary>
        /// Looked up from the shared effect dictionary on every access rather than stored;
        /// IsPercentValue goes through it too.
        /// </summary>
        public Effect Effect
        {
            get { return CoreBase.Game.Dictionary.Effects[EffectId]; }
        }

        public bool IsPercentValue
        {
            get { return Effect.IsPercentBonus; }
        }

        /// <summary>
        /// Adapts the typed dictionary to the IHumanSkillLevel out parameter; level is null when
        /// the id is absent.
        /// </summary>
        public bool TryGetLevelById(int levelId, out IHumanSkillLevel level)
        {
            CounselorSkillLevel counselorSkillLevel;
            var result = Levels.TryGetValue(levelId, out counselorSkillLevel);
            level = counselorSkillLevel;
            return result;
        }
    }

    public class CounselorSkillLevel : IHumanSkillLevel
    {
        public CounselorSkillLevel(JSONNode data)
        {
            LevelId = data["_id"].AsInt;
            Value = data["value"].AsFloat;
            Obtains = Obtains.Parse(data, "obtainsContainer");
        }

        public int LevelId { get; private set; }

        public float Value { get; private set; }

        public Obtains Obtains { get; private set; }
    }

    public class CounselorSkillTree
    {
        public readonly Dictionary<int, CounselorSkill> Skills = new Dictionary<int, CounselorSkill>();

        public CounselorSkillTree(JSONNode data)
        {
            CounselorId = data["_id"].AsInt;
            var skills = data["skills"].AsArray;
            if (skills != null)
            {
                foreach (JSONNode skill in skills)
                {
                    var s = new CounselorSkill(skill);
                    Skills[s.SkillId] = s;
                    // Highest skill id, computed like MaxLevel; 0 when there are no skills.
                    MaxSkill = Math.Max(MaxSkill, s.SkillId);
                }
            }
        }

        public int CounselorId { get; private set; }

        public int MaxSkill { get; private set; }
    }
}
