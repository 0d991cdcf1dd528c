/// <summary>
/// Dialog that reads the AssaultData stored under "assaultData" in its data, then adds a caption
/// and an AssaultStartControl resolved through IoCSetup with that data.
/// </summary>
public class AssaultStartDialog : DynamicDialog
{
  public const string ASSAULT_DATA_KEY = "assaultData";
  private AssaultData _assaultData;

  protected AssaultStartDialog(string prefab, Point p)
    : base(prefab, p)
  {
  }

  public AssaultStartDialog()
    : this("EmptyDialogWithShading", null)
  {
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this._assaultData = this.Data.Get<AssaultData>("assaultData");
    this.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.Message.Attention, null, 570), -1);
    this.AddChild<AssaultStartControl>(IoCSetup.Resolve<AssaultStartControl>(new object[1]{ this._assaultData }), -1);
  }
}
