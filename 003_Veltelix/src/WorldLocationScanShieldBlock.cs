/*
 * Shows this block only for a location that is not the player's own resource location and that
 * carries a shield boost; its button opens the scan-shield dialog for that location.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldLocationScanShieldBlock : DialogControl
{
    #region constant

    private const string WAIT_COROUTINE = "WorldLocationScanShieldBlock:WaitShieldCoroutine";

    #endregion
    #region constructor

    public WorldLocationScanShieldBlock() : base("World/WorldLocationScanShieldBlock")
    {

    }

    #endregion
    #region event handling

    public void OnScanButtonClick()
    {
        PanelManager.OpenScanShieldDialog(Data.WorldLocation);
    }

    #endregion
    #region servise methods

    protected override void UpdateControls()
    {
        base.UpdateControls();

        Visible = Data != null && Data.WorldLocation != null && !DataHelper.IsMyResourceLocation(Data.WorldLocation) &&
                  Helper.HasBoost(Data.WorldLocation.Data.Boosts, BoostType.SHIELD);

        if (Visible)
        {
            // Hands the shield's remaining seconds and UpdateControls to Helper.Wait under the
            // WAIT_COROUTINE key, so visibility is checked again when the shield time runs out.
            Helper.Wait(
                (float) Data.WorldLocation.Data.Boosts[BoostType.SHIELD].RemainingTime,
                UpdateControls,
                WAIT_COROUTINE,
                false);
        }
    }

    #endregion
}
