/// <summary>
/// Fixed-size dialog listing building levels. Its caption comes from the level group of the model
/// stored in Data under "ActiveLevels", and the block below it receives the same Data.
/// </summary>
public class SelectBuildingLevelDialog : DynamicDialog
{
    public SelectBuildingLevelDialog() : base ("EmptyDialogWithShading", new Point(569, 710))
    {

    }

    /// <summary>
    /// Expects a non-null model with a LevelsGroup; subclasses may supply other caption text.
    /// </summary>
    protected virtual string GetCaptionText(LocationLevelsModel content)
    {
        return content.LevelsGroup.Title;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var content = Data.Get<LocationLevelsModel>("ActiveLevels");

        DialogCaptionControl caption = new DialogCaptionControl(GetCaptionText(content), width: 570);
        AddChild(caption);

        SelectBuildingLevelBlock block = IoCSetup.Resolve<SelectBuildingLevelBlock>(Data);
        AddChild(block);
    }
}
