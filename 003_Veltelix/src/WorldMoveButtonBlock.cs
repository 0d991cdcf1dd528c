/// <summary>
/// A single-button block that passes an empty string to its base and sets its button label to fixed
/// text on every control update.
/// </summary>
public class WorldMoveButtonBlock : OneButtonBlock
{
    #region constructor

    public WorldMoveButtonBlock() : base(string.Empty)
    {

    }

    #endregion
    #region event handling

    public override void ButtonClick()
    {
    }

    #endregion
    #region servise methods

    protected override void UpdateControls()
    {
        base.UpdateControls();
        Text = "Телепорт";
    }

    #endregion
}
