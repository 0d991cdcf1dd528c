/*
 * Keeps the player's VIP data in User in step with server pushes, and raises Changed with the new
 * data. When an update raises the VIP id, or a tutorial is active, it sets
 * IsNewVipLevelDialogVisible. It then starts one coroutine that waits for the hero level-up panel
 * to close before playing a sound and opening the new-level dialog.
 */
using System.Collections;

using Data;



public class VipStatusManager : BaseManager
{
    public VipStatusManager()
    {
        CoreBase.Server.VipStatus.Changed += VipStatusChangedHandler;
    }

    public event ParameterHandler<VipStatusData> Changed;

    public bool IsNewVipLevelDialogVisible { get; set; }

    public VipStatusData StatusTime
    {
        get { return User.VipStatusData; }
    }

    public bool IsNotEnoughTimeToUseVip
    {
        // True when RemainingTime is 3 or less. False when there is no user or no VIP data.
        get { return User != null && User.VipStatusData != null ? User.VipStatusData.RemainingTime <= 3 : false; }
    }

    private void VipStatusChangedHandler(UpdateTypes type, VipStatusEventData data)
    {
        if (User == null || data == null || data.VipStatusData == null)
        {
            return;
        }

        bool vipLevelIncreasing = false;
        // Only an Update with existing data can count as a level increase, so the first Add never
        // triggers the dialog. For example, an id going from 2 to 3 does trigger it.
        if (type == UpdateTypes.Update && User.VipStatusData != null)
        {
            vipLevelIncreasing = User.VipStatusData.Id < data.VipStatusData.Id;
        }

        User.VipStatusData = data.VipStatusData;
        User.VipPoints = data.VipStatusData.Points;
        User.VipStatus = data.VipStatusData.Status;
        // An inactive status reports level 0, even though VipStatusData keeps its id.
        User.VipLevel = data.VipStatusData.Status == VipStatusType.Active ? data.VipStatusData.Id : 0;

        if (User.VipStatus == VipStatusType.Active)
        {
            // A timer is registered only for an active status.
            AddTimer(User.VipStatusData);
        }

        if (Changed != null)
        {
            Changed(data.VipStatusData);
        }

        if (vipLevelIncreasing || TutorialManager.Instance.IsTutorialActive)
        {
            // While a wait is already running, further triggers neither set the flag nor start
            // another coroutine.
            if (_waitUntilCloseHeroPanelCoroutine == null)
            {
                CoreBase.Game.VipStatusManager.IsNewVipLevelDialogVisible = true;
                CoreBase.Game.StartCoroutine(_waitUntilCloseHeroPanelCoroutine = WaitUntilCloseHeroPanel());
            }
        }
    }

    private void CreateDialog()
    {
        SoundManager.Instance.PlaySoundByName("level_up");

        var data = new PanelData();
        data.Set("isAnimation", true);
        PanelManager.Instance.OpenPanel(
            IoCSetup.ResolveType<VipAccountNewLevelDialog>(), data, -1);
    }

    private IEnumerator _waitUntilCloseHeroPanelCoroutine;

    private IEnumerator WaitUntilCloseHeroPanel()
    {
        while (true)
        {
            yield return null;

            // The dialog waits until the hero level-up panel closes. RateUsCoroutine in turn waits
            // on IsNewVipLevelDialogVisible.
            if (Ngui.gui.NewHeroLevel.Visible)
            {
                continue;
            }

            CreateDialog();

            break;
        }

        _waitUntilCloseHeroPanelCoroutine = null;
    }
}
