/*
 * Progress bar for an alliance city construction queue entry. Only the alliance chief or vice
 * chief may cancel; this is recomputed on creation and on every alliance change, through a
 * subscription that Clean removes. A cancel without permission shows a warning, otherwise the
 * queue key goes to the server. Speedup opens the alliance city speedup panel.
 */
using Braredex.Vikings.Server.API;

public class AllianceCityBuildingProgressBlock : BuildingProgressBlock
{
    public AllianceCityBuildingProgressBlock()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;

        UpdateCancelButton();
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
    }

    private void AllianceChangedHandler(UpdateTypes updateTypes)
    {
        // Alliance events can arrive before the controls are created; those are ignored.
        if (!IsCreated)
            return;

        UpdateCancelButton();
    }

    private void UpdateCancelButton()
    {
        CancelEnabled = CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.ChiefAlliance||
            CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.ViceChiefAlliance;
    }

    protected override void CancelQueue()
    {
        if (!CancelEnabled)
        {
            PanelManager.OpenWarningDialog(Language.Message.Warnings[35]);
        }
        else
        {
            CoreBase.Server.AllianceCityBuilding.Cancel(QueueData.QueueKey);
        }
    }

    protected override void ShowBuildingSpeedup()
    {
        PanelManager.ShowAllianceCityBuildingSpeedup(QueueData.QueueKey);
    }
}
