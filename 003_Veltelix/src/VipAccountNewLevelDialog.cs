/// <summary>
/// Dialog built on the EmptyDialogWithShading prefab by default that resolves its content with the
/// isAnimation flag from panel data; Clean resets the VIP manager's new-level-dialog visibility
/// flag and cleans the content created in CreateControls.
/// </summary>
class VipAccountNewLevelDialog: DynamicDialog
{
    protected VipAccountNewLevelContent _content;
    protected bool _isAnimation;

    public VipAccountNewLevelDialog(string prefabName = "EmptyDialogWithShading") : base(prefabName)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        AddContent();
    }

    protected virtual void AddContent()
    {
        _isAnimation = Data.Get<bool>("isAnimation");
        _content = IoCSetup.Resolve<VipAccountNewLevelContent>(_isAnimation);
        AddChild(_content);
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.VipStatusManager.IsNewVipLevelDialogVisible = false;
        _content.Clean();
    }
}
