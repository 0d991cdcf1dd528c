/*
 * Builds the bonus list for one ace in the current city: active and passive effects, the bonus
 * against the enemy pantheon, the blessing and recovery durations, and optionally experience and
 * power. On each ace update, AcesUpdate calls UpdateValues, which calls FillBonuses. FillBonuses
 * resolves the ace's level for Data.CityId and picks that level's data. When WithUpgradeInfo is
 * set it also picks the next level's data, then rebuilds every child row. The Format helpers show
 * the current value and append the change to the next level in parentheses. The block hides itself
 * when no level data is found.
 */
using Braredex.Vikings.Server.API.Pantheon;
using System;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;

public class AceBonusBlock : BonusBlock
{
    /// <summary>
    /// Dictionary entry whose Levels map, keyed by level number, supplies every value the rows
    /// display.
    /// </summary>
    protected readonly DictionaryInfo.Ace Ace;
    /// <summary>
    /// When false, nextLevel is never looked up, so no differences and no experience or power
    /// section are shown.
    /// </summary>
    protected readonly bool WithUpgradeInfo;

    public AceBonusBlock(DictionaryInfo.Ace ace, bool withUpgradeInfo = true, string prefab = "Aces/AcePanel/Bonuses/AceBonusBlock") : base(prefab)
    {
        Ace = ace;
        WithUpgradeInfo = withUpgradeInfo;
    }

    //For overriding in new blocks (temples boosts list)
    protected virtual string HeadPrefab
    {
        get
        {
            return "Aces/AcePanel/Bonuses/AceBonusHead";
        }
    }

    /// <summary>
    /// Does nothing until Data is assigned; otherwise the block is visible only if FillBonuses
    /// found data for the level.
    /// </summary>
    public virtual void UpdateValues()
    {
        if (Data == null)
        {
            return;
        }

        Visible = FillBonuses();
    }

    /// <summary>
    /// Base handling runs first, then the whole list is rebuilt from the latest ace level.
    /// </summary>
    protected override void AcesUpdate()
    {
        base.AcesUpdate();
        UpdateValues();
    }

    private bool FillBonuses()
    {
        // Level 0 shows level 1 figures with no comparison: Levels[1] becomes currLevel and
        // nextLevel stays null, whatever WithUpgradeInfo says.
        int level = DataHelper.GetAceLevel(Ace.Id, Data.CityId);
        DictionaryInfo.AceLevel currLevel;

        DictionaryInfo.AceLevel nextLevel = null;
        // Example: level 3 with upgrade info gives Levels[3] as current and Levels[4] as next; at
        // the top level TryGetValue for level 4 fails, nextLevel is null and no differences
        // appear.
        if (level == 0)
            Ace.Levels.TryGetValue(1, out currLevel);
        else
        {
            Ace.Levels.TryGetValue(level, out currLevel);
            if (WithUpgradeInfo)
                Ace.Levels.TryGetValue(level + 1, out nextLevel);
        }

        // A missing entry for the level hides the block and leaves its existing rows untouched.
        if (currLevel == null)
        {
            return false;
        }
                
        // Each call rebuilds from scratch; CleanChilds drops the previous rows so repeated updates
        // do not stack duplicates.
        LockUpdate(true);
        CleanChilds();

        // The enhancement caption is used only when a next level exists.
        Caption = nextLevel != null ? Language.PantheonAes.RewardsForEnhanceAes : Language.PantheonAes.AesBonuses_All;
        FillActiveBonuses(currLevel, nextLevel); 
        FillPassiveBonuses(currLevel, nextLevel);        
        FillPantheonBonus(currLevel, nextLevel);
        FillDurations(currLevel, nextLevel);
        // For an unowned ace this shows level 1's values, because nextLevel is null and currLevel
        // is level 1; for an owned ace it shows the next level's values, and at the top level the
        // section is left out.
        if (WithUpgradeInfo)
            if (level == 0 || nextLevel != null)
                FillPowers(nextLevel ?? currLevel);

        // The parent is updated while updates are still locked, before LockUpdate(false).
        Parent.Update();

        LockUpdate(false);
        return true;
    }

    /// <summary>
    /// Rows are indexed from 0 in ActiveEffects order; each one's next-level counterpart is matched
    /// by EffectId, and an effect missing from the next level shows no difference.
    /// </summary>
    private void FillActiveBonuses(DictionaryInfo.AceLevel currentLevel, DictionaryInfo.AceLevel nextLevel)
    {
        AddChild<AceBonusHead>(new AceBonusHead(Language.PantheonAes.AesBonuses_Active, HeadPrefab));

        int index = 0;
        foreach (var bonus in currentLevel.ActiveEffects)
        {
            var effect = bonus.Effect;
            AddChild<AceBonusValue>(new AceBonusValue(index++, LanguageHelper.GetEffectBonusName(effect),FormatBonusValue(bonus, nextLevel != null ? nextLevel.ActiveEffects.Find(b => b.EffectId == bonus.EffectId) : null), null, "Aces/AcePanel/Bonuses/AceBonusValue"));
        }
    }

    /// <summary>
    /// Same pattern as the active section, over PassiveEffects.
    /// </summary>
    private void FillPassiveBonuses(DictionaryInfo.AceLevel currentLevel, DictionaryInfo.AceLevel nextLevel)
    {
        AddChild<AceBonusHead>(new AceBonusHead(Language.PantheonAes.AesBonuses_Passive, HeadPrefab));

        int index = 0;
        foreach (var bonus in currentLevel.PassiveEffects)
        {
            AddChild<AceBonusValue>(new AceBonusValue(index++, LanguageHelper.GetEffectBonusName(bonus.Effect), FormatBonusValue(bonus, nextLevel != null ? nextLevel.PassiveEffects.Find(b => b.EffectId == bonus.EffectId) : null), null, "Aces/AcePanel/Bonuses/AceBonusValue"));
        }
    }

    /// <summary>
    /// A single row naming the enemy of Ace.Pantheon; clicking its link opens the city's Pantheon
    /// building panel on tab 2, ignores the url text, and does nothing if there is no such
    /// building.
    /// </summary>
    private void FillPantheonBonus(DictionaryInfo.AceLevel currentLevel, DictionaryInfo.AceLevel nextLevel)
    {
        AddChild<AceBonusHead>(new AceBonusHead(Language.PantheonAes.BonusesAes_vs_Aes, HeadPrefab));
        AddChild<AceBonusValue>(new AceBonusValue(0,
          FormatPantheonBonusName(CoreBase.Game.Dictionary.Pantheons[Ace.Pantheon].EnemyType),
          FormatPantheonBonusValue(currentLevel,nextLevel),
          (url) =>
          {
              var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Pantheon);
              if (building != null)
                  PanelManager.OpenBuildingPanel(building, 2 /* Open the 2nd tab of pantheon building panel*/);
          }, "Aces/AcePanel/Bonuses/AceBonusValue"));
    }

    /// <summary>
    /// With no next level, nextLevel?. yields null and FormatTimeValue prints only the current
    /// duration.
    /// </summary>
    private void FillDurations(DictionaryInfo.AceLevel currentLevel, DictionaryInfo.AceLevel nextLevel)
    {
        AddChild<AceBonusHead>(new AceBonusHead(Language.PantheonAes.Duration, HeadPrefab));
        AddChild<AceBonusValue>(new AceBonusValue(0, Language.PantheonAes.Blessing, FormatTimeValue(currentLevel.ActiveDuration, nextLevel?.ActiveDuration), prfabName: "Aces/AcePanel/Bonuses/AceBonusValue" ));
        AddChild<AceBonusValue>(new AceBonusValue(1, Language.PantheonAes.Recovery, FormatTimeValue(currentLevel.CooldownDuration, nextLevel?.CooldownDuration), prfabName: "Aces/AcePanel/Bonuses/AceBonusValue"));
    }

    /// <summary>
    /// Receives whichever level should be displayed, not necessarily the next one; each value is
    /// printed with its sign.
    /// </summary>
    private void FillPowers(DictionaryInfo.AceLevel nextLevel)
    {
        AddChild<AceBonusHead>(new AceBonusHead(Language.PantheonAes.ExperienceAndInfluence, HeadPrefab));
        AddChild<AceBonusValue>(new AceBonusValue(0, Language.RewardForBuildingsImprovement.HeroXp, ValueInfo.SimplePositiveWithSign.ToString(nextLevel.Xp, false), prfabName: "Aces/AcePanel/Bonuses/AceBonusValue"));
        AddChild<AceBonusValue>(new AceBonusValue(0, Language.Advisor.ShamansExperience, ValueInfo.SimplePositiveWithSign.ToString(nextLevel.Xp, false), prfabName: "Aces/AcePanel/Bonuses/AceBonusValue"));
        AddChild<AceBonusValue>(new AceBonusValue(0, Language.RewardForBuildingsImprovement.Power, ValueInfo.SimplePositiveWithSign.ToString(nextLevel.Power, false), prfabName: "Aces/AcePanel/Bonuses/AceBonusValue"));
    }

    /// <summary>
    /// Example: current 10 and next 15 give the current text plus the difference 5, formatted for
    /// next.Effect inside a color tag; a difference within 0.001, such as 10 against 10.0005,
    /// appends nothing.
    /// </summary>
    private string FormatBonusValue(EffectBonus current, EffectBonus next)
    {
        string result = DataHelper.FormatEffectBonusValue(current, true, null);
        if (next != null)
        {
            double value = next.Value - current.Value;
            if (Math.Abs(value) > 0.001)
                result += string.Format(" [81c422]({0})[-]", DataHelper.FormatEffectBonusValue(next.Effect, value, true, null));
        }

        return result;
    }

    /// <summary>
    /// Same rule as FormatBonusValue, using PantheonDisplayBonus printed as a signed percentage for
    /// both the value and the difference.
    /// </summary>
    private string FormatPantheonBonusValue(DictionaryInfo.AceLevel current, DictionaryInfo.AceLevel next)
    {
        string result = ValueInfo.PersentPositiveWithSign.ToString(current.PantheonDisplayBonus, false);
        if (next != null)
        {
            double value = next.PantheonDisplayBonus - current.PantheonDisplayBonus;
            if (Math.Abs(value) > 0.001)
                result += string.Format(" [81c422]({0})[-]", ValueInfo.PersentPositiveWithSign.ToString(value, false));
        }

        return result;
    }

    /// <summary>
    /// A null next means there is no next level. Because Math.Abs is used, a shorter next duration
    /// is appended as well: 3600 against 3000 adds a signed difference of -600.
    /// </summary>
    private string FormatTimeValue(double current, double? next = null)
    {
        string result = ValueInfo.TimePositive.ToString(current, false);
        if (next.HasValue)
        {
            double value = next.Value - current;
            if(Math.Abs(value) > 0.001)
                result += string.Format(" [81c422]({0})[-]", ValueInfo.TimePositiveWithSign.ToString(value, false));
        }
        return result;
    }

    /// <summary>
    /// Picks the localized caption by the enemy PantheonType's int value and wraps each [url=...]
    /// link in an underline and a color tag, both closed after [/url]; it is virtual so subclasses
    /// can change the layout.
    /// </summary>
    protected virtual string FormatPantheonBonusName(PantheonType enemyType)
    {
        var caption = Language.PantheonAes.PantheonType_OffenseAgainstWithLinks[(int)enemyType].Value;
        return caption.Replace("[url=", "[u][ffe49c][url=").Replace("[/url]", "[/url][-][/u]");
    }
}
