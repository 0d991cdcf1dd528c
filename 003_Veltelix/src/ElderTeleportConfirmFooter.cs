/*
 * Footer of the move confirmation. Cancel plays a close sound and goes back. Move sends the
 * relocation request to the city manager for the location point bound in Data, but only if the
 * kingdom read at creation is still known.
 */
using EZData;

public class ElderTeleportConfirmFooter : DynamicControl
{
    private int _kingdomId;

    public ElderTeleportConfirmFooter() : base("World/ElderTeleport/ConfirmDialog/ElderTeleportConfirmFooterBlock")
    {
    }

    public void OnCancelClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
        PanelManager.Back();
    }

    public void OnMoveClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
        // If the kingdom id cached at creation is not found among the known kingdoms, the dialog
        // simply closes and no move request is sent.
        if (!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(_kingdomId, out var value))
        {
            PanelManager.Back();
        }
        else
        {
            // The request gets the whole location point, not just the cached kingdom id.
            CoreBase.Game.CityManager.ReplaceKingdomWithElderTeleport(Data.WorldLocation.Point);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The kingdom is the Z of the location point. It is read once here, so later changes to
        // Data.WorldLocation do not affect the lookup in OnMoveClick.
        _kingdomId = Data.WorldLocation.Point.Z;
    }
}
