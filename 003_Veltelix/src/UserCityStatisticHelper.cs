/*
 * Fills the detail groups of the city statistics panel. FillGroup creates a head row, walks a list
 * of Value entries that each call back into one of the Add methods, and then writes the formatted
 * total into the head. Each Add method reads one bonus source and passes the value and the running
 * head value to CreateValue, taking its result as the new total. Most of them return the incoming
 * total untouched when the source yields nothing positive. Paired overloads build a default
 * caption and forward to a virtual overload that takes an explicit caption.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Effects;

public class UserCityStatisticHelper : CityStatisticHelper
{
    #region Fields

    /// <summary>
    /// Panel data: it supplies the "userStatistic" entry and the CityId used for city building
    /// bonuses.
    /// </summary>
    protected readonly PanelData _data;
    /// <summary>
    /// Loaded on the first GetStatisticValue call and reused after that; nothing here reloads it.
    /// </summary>
    private Data.UserStatistic _userStatistic;

    #endregion

    #region Ctors

    public UserCityStatisticHelper(PanelData data)
    {
        _data = data;
    }

    #endregion

    #region AddValues

    /// <summary>
    /// A statistic missing from the dictionary leaves value at its default, so it reads as 0 rather
    /// than throwing.
    /// </summary>
    public double GetStatisticValue(StatisticType statisticType)
    {
        if (_userStatistic == null)
        {
            _userStatistic = _data.Get<Data.UserStatistic>("userStatistic");
        }
        double value;
        _userStatistic.Statistics.TryGetValue(statisticType, out value);
        return value;
    }

    /// <summary>
    /// Unlike the other Add methods, this one does not skip zero values; it always passes the value
    /// to CreateValue.
    /// </summary>
    public virtual double AddStatisticValue(StatisticType statisticType, DetailTownStatisticsGroup group, string caption, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {
        var value = GetStatisticValue(statisticType);
        return CreateValue(group, caption, value, valueInfo, headValue, plus);
    }

    /// <summary>
    /// Both the skin and the boost key are checked before the indexer below, so a city without that
    /// skin boost returns headValue instead of throwing.
    /// </summary>
    public virtual double AddCitySkinValue(Braredex.Vikings.Server.API.Dictionary.BoostType citySkinBonusType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true)
    {
        if (CoreBase.Game.User.CurrentCity.BoostSkin == null ||
            !CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Boosts.ContainsKey(
                (int)citySkinBonusType))
            return headValue;
        
        var caption = string.Format(Language.NewStrongholdStatistics.citySkin,
            Language.Boosts.BoostsName[(int)citySkinBonusType].Value);

        return CreateValue(group, caption,
            CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Boosts[(int)citySkinBonusType], valueInfo, headValue,
            plus);
    }

    /// <summary>
    /// The competition bonus is an int; zero or negative adds nothing and returns the total as it
    /// came in.
    /// </summary>
    public virtual double AddCompetitionValue(BonusType competitionBonusType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true)
    {
        int competitionBonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(competitionBonusType);
        if (competitionBonus <= 0)
            return headValue;

        var caption =  Language.NewStrongholdStatistics.Bonus;

        return CreateValue(group, caption, competitionBonus, valueInfo, headValue, plus);
    }

    /// <summary>
    /// The caption names the assigned dignity's title when there is one; otherwise it falls back to
    /// the boost name after logging a warning.
    /// </summary>
    public virtual double AddDignityValue(Braredex.Vikings.Server.API.Dictionary.BoostType dignityType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true)
    {
        float dignityBonus = DataHelper.GetBoostBonus(dignityType);
        if (dignityBonus <= 0)
            return headValue;

        {
            string captoin = null;
            if (CoreBase.Game.User.AssignedDignity != null)
            {
                captoin = string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.TitleStatistics, Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)CoreBase.Game.User.AssignedDignity.DignityId].Value);
            }
            else
            {
                CoreBase.LogWarning("User.AssignedDignity == null but Boost {0} exists", dignityType);
            }

            // captoin is still null here whenever no dignity is assigned, which triggers this
            // fallback.
            if (string.IsNullOrEmpty(captoin))
                captoin = Language.Boosts.BoostsName[(int) dignityType];

            return CreateValue(group, captoin, dignityBonus, valueInfo, headValue, plus);
        }
    }

    /// <summary>
    /// Uses the same GetBoostBonus lookup as the dignity and VIP methods and differs only in its
    /// caption format.
    /// </summary>
    public virtual double AddItemValue(Braredex.Vikings.Server.API.Dictionary.BoostType boostType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true)
    {
        float itemBonus = DataHelper.GetBoostBonus(boostType);
        if (itemBonus <= 0)
            return headValue;

        return CreateValue(group, string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.BoostStatistics, Language.Boosts.BoostsName[(int)boostType].Value), itemBonus, valueInfo, headValue, plus);
    }

    /// <summary>
    /// The callback runs once per armor with its bonus and rewrites the captured headValue, so the
    /// returned total reflects every row added before GetHeroArmorsWithBonus returns; with no
    /// armors it is the input unchanged.
    /// </summary>
    public virtual double AddArmorValues(CharacterType characterType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true)
    {
        DataHelper.GetHeroArmorsWithBonus(characterType, (armor, value) =>
        {
            headValue = CreateValue(
                group,
                string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.ItemStatistics, Language.Armors.Armors_Name[armor.Id].Value),
                value,
                valueInfo,
                headValue,
                plus);
        });

        return headValue;
    }

    /// <summary>
    /// The summed hero bonus is checked first; a positive sum with a null list still adds nothing.
    /// </summary>
    public virtual double AddHeroSkillValues(HeroSkillsType heroSkillType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true)
    {
        if (DataHelper.GetHeroBonusValue(heroSkillType) <= 0)
            return headValue;

        var herosBonusesList = DataHelper.GetHeroSkillsBonusListByType(heroSkillType);
        if (herosBonusesList == null) 
            return headValue;

        // Each pair maps a hero skill index, used to look up its name, to that skill's bonus
        // value; the rows chain the total one after another.
        foreach (var keyValuePair in herosBonusesList)
        {
            headValue = CreateValue(
                group,
                string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.HeroSkillsStatistics, Language.Hero_Skills.Name[keyValuePair.Key].Value),
                keyValuePair.Value,
                valueInfo,
                headValue,
                plus);
        }
        
        return headValue;
    }

    /// <summary>
    /// Convenience overload with no filter, using the base Effect type for the generic call.
    /// </summary>
    public virtual double AddEffectsValues(Braredex.Vikings.Server.API.Dictionary.EffectBonusType effectBonusType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true, StatisicEffectCategories categories = StatisicEffectCategories.All)
    {
        return AddEffectsValues<DictionaryInfo.Effect>(effectBonusType, null, group, valueInfo, headValue, plus, categories);
    }

    /// <summary>
    /// Each flag set in categories enables one source block, and the block order sets the row
    /// order. Every DataHelper query uses EffectRole.Current and passes the same filter. Each
    /// callback chains its result into the captured headValue.
    /// </summary>
    public virtual double AddEffectsValues<T>(Braredex.Vikings.Server.API.Dictionary.EffectBonusType effectBonusType, System.Predicate<T> filter, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true, StatisicEffectCategories categories = StatisicEffectCategories.All) where T : DictionaryInfo.Effect
    {
        if (categories.HasFlag(StatisicEffectCategories.Dignities))
        {
            DataHelper.GetDignityBonuses(effectBonusType, EffectRole.Current, null, filter,
                (dignity, bonus) =>
                {
                    string caption = null;
                    // The caption depends on who the dignity targets: king, kingdom or alliance.
                    // Any other target is logged as an error and still shown, with a marked
                    // caption.
                    switch (dignity.TargetType)
                    {
                        case DignityTargetType.King:
                            // Only the dignity whose id equals EmperorDignityId and whose source
                            // is EmperorKingdom gets the ruler caption; other king dignities use
                            // the generic title format.
                            if (dignity.SourceType == DignitySourceType.EmperorKingdom
                                && DataHelper.EmperorDignityId == dignity.Id)
                            {
                                caption = Language.EmperorKingdom.RulerJotunheim_Profile;
                            }

                            if (string.IsNullOrEmpty(caption))
                            {
                                caption = string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.TitleStatistics, Language.EmperorKingdom.Titles_Name[dignity.Id].Value);
                            }
                            break;
                        case DignityTargetType.Kingdom:
                            caption = string.Format(Language.NewStrongholdStatistics.TitleOfKingdom, Language.EmperorKingdom.Titles_Name[dignity.Id].Value);
                            break;
                        case DignityTargetType.Alliance:
                            // Literal format string, not read from Language like the other
                            // captions.
                            caption = string.Format("@Титул клана: {0}@", Language.EmperorKingdom.Titles_Name[dignity.Id].Value);
                            break;
                        default:
                            CoreBase.LogError("@unknown dignity target: {0}({1})@", Language.EmperorKingdom.Titles_Name[dignity.Id].Value, dignity.Id);
                            caption = string.Format("@unknown dignity target: {0}@", Language.EmperorKingdom.Titles_Name[dignity.Id].Value);
                            break;
                    }
                    headValue = CreateValue(group, caption, bonus.Value, valueInfo, headValue, plus);
                });
        }

        if (categories.HasFlag(StatisicEffectCategories.HeroSkin))
        {
            // The hero skin gives at most one bonus, and it is skipped when null or not above
            // zero.
            var bonus = DataHelper.GetHeroSkinBonus(effectBonusType, EffectRole.Current, null, filter);
            if (bonus != null && bonus.Value > 0)
            {
                headValue = CreateValue(group, Language.NewStrongholdStatistics.HerosSkin, bonus.Value, valueInfo, headValue, plus);
            }
        }

        if (categories.HasFlag(StatisicEffectCategories.CounselorPassives))
        {
            DataHelper.GetCounselorPassiveSkills(effectBonusType, EffectRole.Current, null, filter,
                (effect, value) =>
                {
                    headValue = CreateValue(group, string.Format(Language.Advisor.StatisticsAdvisor, LanguageHelper.GetEffectBonusName(effect)), value, valueInfo, headValue, plus);
                });
        }

        if (categories.HasFlag(StatisicEffectCategories.CounselorSkills))
        {
            DataHelper.GetCounselorSkills(effectBonusType, EffectRole.Current, null, filter,
                (skill, value) =>
                {
                    headValue = CreateValue(group, string.Format(Language.Advisor.AdvisorSkill, ActiveCounselorDataProvider.Instance.TextProvider.GetSkillName(skill.SkillId, false)), value, valueInfo, headValue, plus);
                });
        }

        if (categories.HasFlag(StatisicEffectCategories.CounselorArmorJewelriesRunes))
        {
            DataHelper.GetCounselorArmorsBonuses(effectBonusType, EffectRole.Current, null, filter,
                (armor, value) =>
                {
                    headValue = CreateValue(group, string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.ItemStatistics, Language.Armors.Armors_Name[armor.Id].Value), value, valueInfo, headValue, plus);
                });
        }

        if (categories.HasFlag(StatisicEffectCategories.UnitImprove))
        {
            DataHelper.GetUnitImproveBonuses(effectBonusType, EffectRole.Current, null, filter,
                (improve, value) =>
                {
                    // Every unit improve bonus is captioned with the UnitsImprover building name,
                    // whichever improve produced it.
                    headValue = CreateValue(group, GetBuildingCaption(DictionaryInfo.BuildingType.UnitsImprover), value, valueInfo, headValue, plus);
                });
        }
        
        if (categories.HasFlag(StatisicEffectCategories.AceActive))
        {
            DataHelper.GetAceActiveBonuses(effectBonusType, EffectRole.Current, null, filter,
                bonus =>
                {
                    // The ace name comes from GetActiveAce when the callback runs, not from the
                    // bonus itself.
                    headValue = CreateValue(group,
                        string.Format(Language.PantheonAes.StrongholdStatisticAesBonus_Active,
                            Language.PantheonAes.Aes_Name[DataHelper.GetActiveAce().Id].Value), bonus.Value, valueInfo, headValue,
                        plus);
                });
        }
        
        if (categories.HasFlag(StatisicEffectCategories.AcePassive))
        {
            // Unlike the other blocks, this one queries passives once for each ace in the current
            // city, passing the ace instead of null.
            foreach (AceData data in CoreBase.Game.User.CurrentCity.Aces.Values)
            {
                // Local copy captured by the callback, so each caption names the ace that was
                // iterated.
                var ace = data;
                DataHelper.GetAcePassiveBonuses(effectBonusType, EffectRole.Current, ace, filter,
                    bonus =>
                    {
                        headValue = CreateValue(group,
                            string.Format(Language.PantheonAes.StrongholdStatisticAesBonus_Passive, Language.PantheonAes.Aes_Name[ace.Id].Value), bonus.Value, valueInfo, headValue, plus);
                    });
            }
        }

        return headValue;
    }

    /// <summary>
    /// Builds the default research caption and forwards to the virtual overload.
    /// </summary>
    public double AddResearchValue(Braredex.Vikings.Server.API.Dictionary.ResearchType researchType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {
        return AddResearchValue(researchType, group, valueInfo, string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.KnowledgeStatistics, Language.Researches.Name[(int)researchType].Value), headValue, plus);
    }

    /// <summary>
    /// Research bonus of zero or below adds no row.
    /// </summary>
    public virtual double AddResearchValue(Braredex.Vikings.Server.API.Dictionary.ResearchType researchType, DetailTownStatisticsGroup group, ValueInfo valueInfo, string caption, double headValue = 0, bool plus = true)
    {
        float researchBonus = DataHelper.GetUserResearchValue(researchType);
        if (researchBonus <= 0)
            return headValue;
        return CreateValue(group, caption, researchBonus, valueInfo, headValue, plus);
    }

    /// <summary>
    /// Builds the default alliance research caption, the same text AllianceResearchValue builds,
    /// and forwards.
    /// </summary>
    public double AddAllianceResearchValue(Braredex.Vikings.Server.API.Dictionary.AllianceResearchType researchType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {
        return AddAllianceResearchValue(researchType, group, valueInfo, string.Format(Language.NewStrongholdStatistics.Stronghold, Language.ClanCity.Research_Name[(int)researchType].Value), headValue, plus);
    }

    /// <summary>
    /// Alliance city research value; zero or below returns headValue unchanged.
    /// </summary>
    public virtual double AddAllianceResearchValue(Braredex.Vikings.Server.API.Dictionary.AllianceResearchType researchType, DetailTownStatisticsGroup group, ValueInfo valueInfo, string caption, double headValue = 0, bool plus = true)
    {
        double bonus = DataHelper.GetAllianceCityResearchValue(researchType);
        if (bonus <= 0)
            return headValue;
        return CreateValue(group, caption, bonus, valueInfo, headValue, plus);
    }

    /// <summary>
    /// Names the building from its Main city info, with 0 as the second argument to
    /// GetBuildingName.
    /// </summary>
    public string GetBuildingCaption(DictionaryInfo.BuildingType buildingType)
    {
        return string.Format(Language.NewStrongholdStatistics.buildParams,
            DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(buildingType, CityType.Main), 0));
    }

    /// <summary>
    /// Caption-less overload that uses GetBuildingCaption for a city building.
    /// </summary>
    public double AddBuildingValue(DictionaryInfo.BuildingType buildingType, DictionaryInfo.BuildingBonusType bonusType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {
        return AddBuildingValue(buildingType, bonusType, group, valueInfo, GetBuildingCaption(buildingType), headValue, plus);
    }

    /// <summary>
    /// The bonus is looked up for the panel's own CityId, so different cities can show different
    /// values for the same building.
    /// </summary>
    public virtual double AddBuildingValue(DictionaryInfo.BuildingType buildingType, DictionaryInfo.BuildingBonusType bonusType, DetailTownStatisticsGroup group, ValueInfo valueInfo, string caption, double headValue = 0, bool plus = true)
    {
        int bonus = DataHelper.GetBuildingBonusType(_data.CityId,buildingType, bonusType);
        if (bonus <= 0)
            return headValue;

        return CreateValue(group, caption, bonus, valueInfo, headValue, plus);
    }

    /// <summary>
    /// Alliance-building counterpart of the caption builder, wrapped in the Stronghold format
    /// instead of buildParams.
    /// </summary>
    public string GetBuildingCaption(AllianceBuildingType buildingType)
    {
        return string.Format(Language.NewStrongholdStatistics.Stronghold,
            DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(buildingType), 0));
    }
    /// <summary>
    /// Caption-less overload for alliance buildings; overload choice is made by the building type
    /// argument.
    /// </summary>
    public double AddBuildingValue(AllianceBuildingType buildingType, DictionaryInfo.BuildingBonusType bonusType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {
        return AddBuildingValue(buildingType, bonusType, group, valueInfo, GetBuildingCaption(buildingType), headValue, plus);
    }

    /// <summary>
    /// Alliance building bonus as a double; zero or below returns headValue unchanged.
    /// </summary>
    public virtual double AddBuildingValue(AllianceBuildingType buildingType, DictionaryInfo.BuildingBonusType bonusType, DetailTownStatisticsGroup group, ValueInfo valueInfo, string caption, double headValue = 0, bool plus = true)
    {
        double bonus = DataHelper.GetBuildingBonus(buildingType, bonusType);
        if (bonus <= 0)
            return headValue;

        return CreateValue(group, caption, bonus, valueInfo, headValue, plus);
    }

    /// <summary>
    /// The boost bonus is fetched first, but a row appears only if VIP is active, VIP data exists
    /// with an id above zero, and the bonus is positive.
    /// </summary>
    public virtual double AddVipValue(Braredex.Vikings.Server.API.Dictionary.BoostType boostType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {
        var vipBonus = DataHelper.GetBoostBonus(boostType);

        if (CoreBase.Game.User.VipStatus != VipStatusType.Active 
            ||
            CoreBase.Game.User.VipStatusData == null ||
            CoreBase.Game.User.VipStatusData.Id <= 0 ||
            vipBonus <= 0)
            return headValue;

        return CreateValue(
            group,
            string.Format(
                Language.Stronghold_Statistics_Miscellaneous_Screen.VIPStatistics,
                Language.Vip_Bonuses_Screen.BonusList[(int)boostType].Value
            ),
            vipBonus,
            valueInfo,
            headValue,
            plus
       );
    }

    /// <summary>
    /// Alliance city boost value; the caption places the boost name in the ValleyOfAesir format.
    /// </summary>
    public virtual double AddAllianceCityValue(Braredex.Vikings.Server.API.Dictionary.BoostType boostType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {
        var cityBonus = DataHelper.GetAllianceCityBoostValue(boostType, true);
        if (cityBonus <= 0)
            return headValue;

        return CreateValue(group, string.Format(Language.NewStrongholdStatistics.ValleyOfAesir,
            Language.Boosts.BoostsName[(int)boostType].Value), cityBonus, valueInfo, headValue, plus);
    }

    #endregion

    #region FillGroup

    /// <summary>
    /// A Counter of 0 after filling means the group has no rows. In that case the head's value is
    /// hidden and blanked, and an advice row with hyperlinks is added in its place. Counter is then
    /// incremented so that row is counted.
    /// </summary>
    public virtual void CheckForAdvice(DetailTownStatisticsGroup group, DetailTownStatisticHead head)
    {
        if (group.Counter == 0)
        {
            head.IsValueVisible = false;
            head.Value = string.Empty;

            var adviceHead = IoCSetup.Resolve<StatisticItemWithHyperlinks>(Language.NewStrongholdStatistics.ToImproveConductStudiesAndUnlockHeroSkills);
           
            group.AddChild(adviceHead);

            ++group.Counter;
        }
        else
        {
            head.IsValueVisible = true;
        }
    }

    /// <summary>
    /// The head is created with 0 before any entry runs, and its text is set only after every entry
    /// has added its rows. If every source is skipped, headValue stays 0 and that is what
    /// FormatValue receives.
    /// </summary>
    public virtual void FillGroup(DetailTownStatisticsGroup group, string caption, ValueInfo valueInfo, bool checkForAdvice, params Value[] statisticValuesBase)
    {
        double headValue = 0;
        var head = CreateHead(group, caption, 0);

        foreach (var statisticValue in statisticValuesBase)
        {
            // Entries run in array order; each receives the total returned by the previous one.
            headValue = statisticValue.AddValues(this, group, valueInfo, headValue);
        }

        head.Value = FormatValue(headValue, valueInfo);

        if (checkForAdvice)
        {
            CheckForAdvice(group, head);
        }
    }

    /// <summary>
    /// Shorthand that formats as a signed percentage and always runs the advice check.
    /// </summary>
    public virtual void FillGroup(DetailTownStatisticsGroup group, string caption, params Value[] statisticValuesBase)
    {
        FillGroup(group, caption, ValueInfo.PersentPositiveWithSign, true, statisticValuesBase);
    }

    #endregion
}
