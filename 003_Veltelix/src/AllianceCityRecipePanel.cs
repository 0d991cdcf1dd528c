using DictionaryInfo;

/// <summary>
/// A draft of the alliance city workshop ("recipe" of the panel data): learned, or its research
/// progress and the block to study it.
/// </summary>
public class AllianceCityRecipePanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		var recipe = Data.Get<AllianceCityRecipe>("recipe");
		Caption = recipe.Armor.Name;
		IsFlexibleWidth = IsFlexibleHeight = true;
		BackgroundControl bg = AddChild(new BackgroundControl());
		bg.AddChild(new VBorderSpacingControl(14));
		if (DataHelper.HasAllianceCityRecipe(recipe.Id))
		{
			bg.AddChild(IoCSetup.Resolve<AllianceCityRecipeLearnedBlock>());
		}
		else
		{
			bg.AddChild(IoCSetup.Resolve<AllianceCityRecipeProgressBlock>());
			bg.AddChild(IoCSetup.Resolve<AllianceCityRecipeImproveBlock>());
		}
	}
}
