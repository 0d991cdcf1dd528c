/*
 * Holds one hero set (id, name, armor and skill levels) and works out how many hero points and
 * monster points remain unspent. The constructor and Update both run UpdateSkills before
 * UpdatePoints, because the free points are what is left after subtracting the set's skill levels.
 * Point totals come from the dictionary and the current city's palace building, not from the set's
 * own data.
 */
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;

public class HeroSetData : BaseData
{
    public readonly Dictionary<int, int> Skills = new Dictionary<int, int>();

    public HeroSetData(SimpleJson.JSONNode data) : base(data)
    {
        UpdateSkills();
        UpdatePoints();
    }

    public int SetId
    {
        get { return GetCachedInt("sid"); }
    }

    public string Name
    {
        get { return GetCachedString("n"); }
    }

    public ArrayData<ArmorData> Armors
    {
        get { return GetCached<ArrayData<ArmorData>>("arm"); }
    }

    public int FreePoints { get; private set; }
    public int FreeMonsterPoints { get; private set; }

    public override void Update(BaseData data)
    {
        base.Update(data);
        UpdateSkills();
        UpdatePoints();
    }

    private void UpdateSkills()
    {
        // Without "skl", the previous skills are kept.
        SimpleJson.JSONNode skill = GetJsonNode("skl");
        if (skill == null)
        {
            return;
        }

        SimpleJson.JSONArray skills = skill.AsArray;
        if (skills != null)
        {
            Skills.Clear();
            foreach (SimpleJson.JSONNode node in skills)
            {
                Skills[node["sid"].AsInt] = node["l"].AsInt;
            }
        }
    }

    internal void UpdatePoints()
    {
        // With no game, or no hero in the current city, the points are left as they were.
        if (CoreBase.Game == null || CoreBase.Game.User.CurrentCity.Hero == null)
        {
            return;
        }

        HeroData hero = CoreBase.Game.User.CurrentCity.Hero;

        // Получение общего количества возможных очков
        int points = 0, monster = 0;
        // Level totals use the current city's hero level. Levels missing from the dictionary add
        // nothing.
        for (int i = 1; i <= hero.Level; i++)
        {
            if (!CoreBase.Game.Dictionary.HeroLevels.ContainsKey(i))
            {
                continue;
            }

            HeroLevel heroLevel = CoreBase.Game.Dictionary.HeroLevels[i];
            monster += heroLevel.PointsMonstr;
            points += heroLevel.Points;
        }

        // Получение бонусных очков из приказа цитадели
        BuildingData palaceOrderBuildingInfo = DataHelper.GetBuildingByType(BuildingType.PalaceWarrior);
        if (palaceOrderBuildingInfo != null)
        {
            Building building = CoreBase.Game.Dictionary.Buildings[palaceOrderBuildingInfo.Id];
            // Every palace level up to the built one adds its hero point and monster point
            // bonuses.
            for (int i = 1; i <= palaceOrderBuildingInfo.Level; i++)
            {
                BuildingLevel buildingLevel = building.Levels[i];
                points += (int) buildingLevel.Bonuses[BuildingBonusType.HeroPoints];
                monster += (int) buildingLevel.Bonuses[BuildingBonusType.HeroMonsterPoints];
            }
        }

        foreach (var skillPair in Skills)
        {
            HeroSkill heroSkill = CoreBase.Game.Dictionary.HeroSkills[skillPair.Key];
            if (heroSkill == null)
            {
                continue;
            }

            // Monster skills spend monster points; every other category spends normal points.
            switch (heroSkill.Category)
            {
                case HeroSkillCategory.MonstersSkill:
                    monster -= skillPair.Value;
                    break;
                default:
                    points -= skillPair.Value;
                    break;
            }
            
        }

        // Максимальная защита от возможных ошибок
        if (monster < 0)
        {
            monster = 0;
        }
        
        if (points < 0)
        {
            points = 0;
        }

        // Example: hero level 3 with 1 point per level gives 3, and a level 2 palace adding 1 per
        // level raises it to 5. One normal skill at level 2 then leaves 3. Any negative result has
        // already been clamped to 0.
        FreePoints = points;
        FreeMonsterPoints = monster;
    }
}
