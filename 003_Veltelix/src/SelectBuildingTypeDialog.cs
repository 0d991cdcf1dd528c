/// <summary>
/// Fixed-size dialog with a building type caption and a SelectBuildingTypeBlock that is handed this
/// dialog's Data.
/// </summary>
public class SelectBuildingTypeDialog : DynamicDialog
{
    public SelectBuildingTypeDialog() : base("EmptyDialogWithShading", new Point(569, 710))
    {

    }

    /// <summary>
    /// Same size and content, but built on the given prefab instead of the shaded empty dialog.
    /// </summary>
    public SelectBuildingTypeDialog(string prefabName) : base(prefabName, new Point(569, 710))
    {

    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        DialogCaptionControl caption = new DialogCaptionControl(Language.WatchTower_Dialog.BuildingType, width: 570);
        AddChild(caption);

        SelectBuildingTypeBlock block = IoCSetup.Resolve<SelectBuildingTypeBlock>(Data);        
        AddChild(block);
    }
}
