/*
 * Fills the description block for the improvement whose id is stored under "improverId" in Data.
 * It sets the localized name and description for that id, a level line showing the user's current
 * level against MaxLevel, and the improvement icon. It runs after the base units-improve update
 * and does nothing once Data is null.
 */
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class GymImproveDescriptionBlock : DescriptionBlock
{
    protected GymImproveDescriptionBlock(bool isResearch, string prefab = null) : base(prefab, isResearch) {}

    /// <summary>
    /// Formats the localized pattern with the current level first and the max level second, for
    /// example 3 and 10.
    /// </summary>
    protected string GetAdditionalInfoString(int currentLevel, int maxLevel)
    {
        return string.Format(Language.Researches_Dialog.SkillLevel, currentLevel, maxLevel);
    }

    protected override void UnitsImproveUpdate()
    {
        base.UnitsImproveUpdate();
        if (Data == null) return;

        var improveId = Data.Get<int>("improverId");

        IsLock = false;
        var improve = CoreBase.Game.Dictionary.UnitImproves[improveId];
        
        var currentLevel = DataHelper.GetUserUnitImproveLevel(improve);

        Name = (string)Language.ValkyriesCitadel_Dialog.Researches_Name[improveId];
        Description = (string)Language.ValkyriesCitadel_Dialog.Researches_Description[improveId];
        AdditionalInfo = GetAdditionalInfoString(currentLevel, improve.MaxLevel);

        AdditionalInfoVisibility = true;
        IsResearch = true;

        UpdateImage(improve);
    }

    protected virtual void UpdateImage(UnitImprove improve)
    {
        SetImage(BuildingImageProperty, DataHelper.GetImproveIcon(improve), false);
    }
}
