/*
 * Shown once the alliance city has learned the recipe, and lets the player craft the recipe's
 * armor. CraftClick opens the armor craft panel when a forge is built and otherwise shows an alert
 * asking the player to build one. RecipeUpdated ties visibility to the learned state.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceCityRecipeLearnedBlock : BaseBlock
{
    public AllianceCityRecipeLearnedBlock(string prefabPath = "AlliancnceCityRecipe/AllianceCityRecipeLearnedBlock") : base(prefabPath)
    {
    }

    public void CraftClick()
    {
        if (!IsCreated) return;

        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Forge);

        if (building != null)
            PanelManager.OpenCraftArmorPanel(Data.Get<DictionaryInfo.AllianceCityRecipe>("recipe").Armor, false, false, null);
        else
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToPerformThisActionYouHaveToBuildForge, PanelManager.Back, Language.Common.Close);
    }

    protected override void RecipeUpdated()
    {
        base.RecipeUpdated();

        if (Data != null)
            Visible = DataHelper.HasAllianceCityRecipe(Data.Get<DictionaryInfo.AllianceCityRecipe>("recipe").Id);
    }
}
