/// <summary>
/// Confirmation content for starting an assault with an incomplete detachment. It shows the current
/// and maximum unit counts, creates an AssaultStartChecker in CreateControls and disposes it in
/// Clean. Each change from the checker closes the panel, starts the assault, or refreshes the text.
/// </summary>
public class AssaultStartControl : DynamicControl
{
  private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
  private readonly AssaultData _assaultData;
  private AssaultStartChecker _checker;

  public AssaultStartControl(AssaultData assaultData)
    : base("Assault/AssaultStartControl")
  {
    this._assaultData = assaultData;
  }

  public EZData.Property<string> TextProperty
  {
    get
    {
      return this._privateTextProperty;
    }
  }

  public string Text
  {
    get
    {
      return this.TextProperty.GetValue();
    }
    set
    {
      this.TextProperty.SetValue(value);
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    // The first text uses the assault's own CurrentUnits; later updates use the checker's count of
    // arrived units.
    this.Text = string.Format(Language.OnslaughtMoreDetailed_Dialog.YouSureWantStartAssaultIncompleteDetachmentSoldiers, AssaultStartControl.ForamtNumber(this._assaultData.CurrentUnits), AssaultStartControl.ForamtNumber(this._assaultData.MaxUnits));
    this._checker = new AssaultStartChecker(this._assaultData, new EmptyHandler(this.CheckerChangeHandler));
  }

  public override void Clean()
  {
    base.Clean();
    // Clean expects CreateControls to have run, since _checker is only created there.
    this._checker.Dispose();
  }

  private void CheckerChangeHandler()
  {
    // The closing conditions are checked first; when arrived units exactly equal MaxUnits, the
    // assault starts without waiting for a click.
    if (this._checker.IsAttackStarted || !this._checker.CanStart || this._checker.AssaultDeleted)
      this.CancelClick();
    else if (this._checker.CurrentUnitsInCity == this._checker.AssaultData.MaxUnits)
      this.StartClick();
    else
      this.UpdateText(this._checker);
  }

  protected virtual void UpdateText(AssaultStartChecker checker)
  {
    this.Text = string.Format(Language.OnslaughtMoreDetailed_Dialog.YouSureWantStartAssaultIncompleteDetachmentSoldiers, AssaultStartControl.ForamtNumber(checker.CurrentUnitsInCity), AssaultStartControl.ForamtNumber(checker.AssaultData.MaxUnits));
  }

  private static string ForamtNumber(double number)
  {
    return Helper.FormatNumberWithSeparator(number, ",", false);
  }

  public void StartClick()
  {
    // Start checks CanStart again, so a click after the conditions lapse sends nothing, though the
    // panel still closes.
    this._checker.Start();
    PanelManager.Close(this.ParentPanel);
  }

  public void CancelClick()
  {
    SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty, null);
    PanelManager.Close(this.ParentPanel);
  }
}
