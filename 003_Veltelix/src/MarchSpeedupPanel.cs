/*
 * Speeds up a march, with ItemType fixed to MarchSpeedup in the constructor. Alongside the base
 * timer area (_background), it builds two hidden views: a mining message with an information
 * button, and a fighting message. The march block's DirectionEvent then shows exactly one of the
 * three. If the march has already ended, the panel goes back and builds nothing. A use sends the
 * item and money with no count, and each march speed-up success refreshes the scroll.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;
using Data;

public class MarchSpeedupPanel : SpeedupPanel
{
    private DynamicControl _mining;
    private DynamicControl _fighting;

    public MarchSpeedupPanel()
    {
        ItemType = Braredex.Vikings.Server.API.Dictionary.ItemType.MarchSpeedup;
    }

    protected override double RemainingTime
    {
        get
        {
            var item = DataHelper.GetMarchData(Data.CityId, Data.QueueKey);
            if (item != null)
            {
                return item.RemainingTime;
            }
            return 0;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Server.March.SuccessSpeedUp += MarchSuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.March.SuccessSpeedUp -= MarchSuccessSpeedUp;
    }

    private void MarchSuccessSpeedUp(UpdateTypes type, MarchEventData data)
    {
        UpdateScroll();
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        // If the march is gone, the method returns before the views are created or the handler is
        // attached, so DirectionEventHandler never sees _mining or _fighting unset.
        var marchData = DataHelper.GetMarchData(Data.CityId, Data.QueueKey);
        if (marchData == null)
        {
            PanelManager.Back();
            return null;
        }

        // Both views are created before DirectionEvent is subscribed, because the handler writes
        // to their Visible properties.
        CreateMiningControl();
        CreateFightingControl();

        MarchSpeedupBlock speedupBlock = new MarchSpeedupBlock();
        speedupBlock.DirectionEvent += DirectionEventHandler;
        _background.AddChild(speedupBlock);
        return speedupBlock;
    }

    private void CreateMiningControl()
    {
        // The view starts hidden, and only a Mining direction shows it.
        _mining = new BackgroundControl();
        _mining.Visible = false;
        AddChild(_mining);
        BaseLayout mainLayout = _mining.AddChild(IoCSetup.Resolve<VerticalLayout>());
        TextWithOrnamentAndButton text = GetCreateMiningControlText();
        text.Clicked += InformationButtonClickHandler;
        mainLayout.AddChild(text);
    }

    /// <summary>
    /// This is virtual, so a subclass can supply other text. The default joins two dialog lines
    /// with a newline and labels the button with the common Information string.
    /// </summary>
    protected virtual TextWithOrnamentAndButton GetCreateMiningControlText()
    {
        return new TextWithOrnamentAndButton(Language.SpeedUpProcess_Dialog.YourTroopCapturedLocation + "\n" + Language.SpeedUpProcess_Dialog.CollectingResourcesInProgress, Language.Common.Information);
    }

    private void CreateFightingControl()
    {
        _fighting = new BackgroundControl();
        _fighting.Visible = false;
        AddChild(_fighting);
        BaseLayout mainLayout = _fighting.AddChild(IoCSetup.Resolve<VerticalLayout>());
        // This second lookup follows the null check in AddSpeedupBlock, which calls this method
        // right after.
        MarchData marchData = DataHelper.GetMarchData(Data.CityId, Data.QueueKey);
        HumanDataProvider provider = HumanDataProvider.Create(marchData.Type);
        // A march type with no provider leaves the fighting view empty.
        if (provider != null)
        {
            var text = new TextWithOrnament(provider.TextProvider.MonsterFightInProcess,
                "[dca563]", "Common/TextWithOrnament30Font");
            mainLayout.AddChild(text);
        }
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        SoundManager.Instance.PlaySoundByName("acceleration");

        // Unlike the other speed-up panels, this request carries no item count.
        CoreBase.Server.March.Speedup(Data.CityId, Data.QueueKey, data.Item.Id, data.Money);
        data.Result = true;
    }

    private void DirectionEventHandler(MarchDirection direction)
    {
        // Any direction not handled here leaves the current visibility unchanged.
        switch (direction)
        {
            case MarchDirection.Forward:
            case MarchDirection.Backward:
                _background.Visible = true;
                _mining.Visible = _fighting.Visible = false;
                break;
            // Gathering on a captured field shows the capture and collecting message instead of the timer.
            case MarchDirection.Mining:
                _background.Visible = _fighting.Visible = false;
                _mining.Visible = true;
                break;
            // Fighting hides both the timer and the mining message.
            case MarchDirection.Fighting:
                _background.Visible = _mining.Visible = false;
                _fighting.Visible = true;
                break;
        }
    }

	private void InformationButtonClickHandler()
	{
	    // The information button opens the city's command center panel; if the city has none, a
	    // warning is logged and nothing opens.
	    var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.CommandCenter, Data.CityId);
	    if (building == null)
	    {
	        CoreBase.LogWarning("No CommandCenter found");
	        return;
	    }

        PanelManager.OpenBuildingPanel(building);
	}
}
