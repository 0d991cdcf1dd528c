/*
 * Builds the list of bonus rows shown for a building and rebuilds it whenever the base block
 * reports that buildings changed. BuildingsUpdated takes the building and level from the bound
 * Data: a built BuildingData gives its own level, and a plain dictionary Building gives level 0.
 * It hides the block when the building is being destroyed or is missing, and otherwise lets
 * FillBonuses decide visibility. FillBonuses clears the old children and adds one row per bonus
 * the current or next level grants. It then adds caption-specific rows and next-level presents,
 * and hides the bottom line of the final row.
 */
using System.Collections.Generic;

public class BuildingBonusBlock : BonusBlock
{
    #region Properties

    /// <summary>
    /// Backing binding for BorderVisibility, so the prefab reacts when the value is set through the
    /// accessor.
    /// </summary>
    private readonly EZData.Property<bool> _privateBorderVisibilityProperty = new EZData.Property<bool>();

    public EZData.Property<bool> BorderVisibilityProperty
    {
        get { return _privateBorderVisibilityProperty; }
    }

    public bool BorderVisibility
    {
        get { return BorderVisibilityProperty.GetValue(); }
        set { BorderVisibilityProperty.SetValue(value); }
    }

    #endregion

    public BuildingBonusBlock() : base(null)
    {
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        // Without bound data or a parent panel, or while the panel is cleaning up, nothing is
        // rebuilt and Visible keeps its previous value.
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
        {
            return;
        }

        int level = 0;
        // A concrete building bound under "buildingData" supplies its own level. Otherwise the
        // dictionary entry under "building" is shown with level 0, meaning not built yet.
        Data.BuildingData owner = Data.Get<Data.BuildingData>("buildingData");
        DictionaryInfo.Building building;
        if (owner != null)
        {
            // If DataHelper finds a destroy entry for this key and city, the whole block is
            // hidden.
            Data.BuildingData destroy = DataHelper.GetDestroyBuilding(owner.Key, Data.CityId, owner.Building.IsAllianceBuilding);
            if (destroy != null)
            {
                Visible = false;
                return;
            }
            building = owner.Building;
            level = owner.Level;
        }
        else
        {
            building = Data.Get<DictionaryInfo.Building>("building");
        }
        if (building == null)
        {
            Visible = false;
            return;
        }

        // Visibility follows FillBonuses, which returns false when the level has no entry in
        // Levels. The parent is then laid out again to account for the changed size.
        Visible = FillBonuses(building, level);
        Parent.Update();
    }

    /// <summary>
    /// Level is clamped to MaxLevel first, so level 12 on a building with MaxLevel 10 shows level
    /// 10's bonuses. Level 0 is accepted even without a Levels entry.
    /// </summary>
    private bool FillBonuses(DictionaryInfo.Building building, int level)
    {
        if (level > building.MaxLevel)
        {
            level = building.MaxLevel;
        }
        if (level != 0 && !building.Levels.ContainsKey(level))
        {
            return false;
        }

        // Children are removed before any rows are added, so repeated updates don't stack
        // duplicate rows.
        CleanChilds();

        List<DictionaryInfo.BuildingBonusType> bonuses;
        // Alliance buildings look up bonuses by their alliance type. Other buildings pass an extra
        // true flag to the same helper.
        if (building.IsAllianceBuilding)
        {
            bonuses = DataHelper.GetBuildingBonuses(building.AllianceBuildingType, level);
        }
        else
        {
            bonuses = DataHelper.GetBuildingBonuses(building.Type, level, true);
        }

        // Tracks the final row added, so its bottom divider can be hidden at the end.
        BonusBlockItem lastItem = null;
        if (bonuses != null)
        {
            for (int i = 0; i < bonuses.Count; i++)
            {
                DictionaryInfo.BuildingBonusType bonus = bonuses[i];
                // A bonus gets a row if the current level grants it or, below max level, if the
                // next level does. With level 0 and no Levels entry for 0, only the next-level
                // test can match.
                if (building.Levels.ContainsKey(level) && building.Levels[level].Bonuses.ContainsKey(bonus))
                {
                    lastItem = AddChild(IoCSetup.Resolve<BuildingBonusItem>(bonus));
                }
                else if (level < building.MaxLevel && building.Levels[level + 1].Bonuses.ContainsKey(bonus))
                {
                    lastItem = AddChild(IoCSetup.Resolve<BuildingBonusItem>(bonus));
                }
            }
        }

        // The border is shown by default and turned off only for max-level Castle, UnitsImprover
        // and Pantheon buildings.
        BorderVisibility = true;
        if (building.IsAllianceBuilding)
        {
            // Alliance buildings always end with a clan power row, and their caption comes from
            // the overridable SetAllianceBuildingBonusesCaption.
            SetAllianceBuildingBonusesCaption(level == building.MaxLevel);
            lastItem = AddChild(IoCSetup.Resolve<BuildingBonusItem>(DictionaryInfo.BuildingBonusType.AllianceCityClanPower));
        }
        else if (level != building.MaxLevel)
        {
            // Below max level, the xp, counselor xp and power rows follow the bonus rows, and only
            // power is tracked as the last row.
            Caption = Language.BuildingInfo.RewardImprove;
            AddChild(IoCSetup.Resolve<BuildingBonusItem>(DictionaryInfo.BuildingBonusType.Xp));
            AddChild(IoCSetup.Resolve<BuildingBonusItem>(DictionaryInfo.BuildingBonusType.CounselorXp));
            lastItem = AddChild(IoCSetup.Resolve<BuildingBonusItem>(DictionaryInfo.BuildingBonusType.Power));
        }
        else if (!building.IsAllianceBuilding)
        {
            Caption = Language.BuildingInfo.ReachedMaxLevelOfBuilding;
            if (building.Type == DictionaryInfo.BuildingType.Castle
                || building.Type == DictionaryInfo.BuildingType.UnitsImprover
                || building.Type == DictionaryInfo.BuildingType.Pantheon)
            {
                BorderVisibility = false;
            }
        }
        else
        {
            Caption = Language.Common.Bonuses;
        }

        DictionaryInfo.BuildingLevel nextLevel;
        // Presents come from level + 1, so at max level, where no next entry exists, none are
        // added. TryGetValue keeps the missing key from throwing.
        if (building.Levels.TryGetValue(level + 1, out nextLevel) && nextLevel.BuildingPresents != null)
        {
            for (int i = 0; i < nextLevel.BuildingPresents.Count; i++)
            {
                lastItem = AddChild(new BuildingBonusPresentItem(nextLevel.BuildingPresents[i]));
            }
        }
        if (lastItem != null)
        {
            // The final row, whether a bonus or a present, drops its separator line.
            lastItem.BottomLineVisible = false;
        }
        return true;
    }

    protected virtual void SetAllianceBuildingBonusesCaption(bool isMaxLevel)
    {
        // Overridable so subclasses can choose other captions. The base shows Bonuses at max level
        // and the improvement reward text otherwise.
        Caption = isMaxLevel ? Language.Common.Bonuses : Language.BuildingInfo.RewardImprove;
    }
}
