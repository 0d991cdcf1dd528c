/*
 * Lists researcher-hire items in a scroll under a caption and uses the chosen one on the server.
 * FillList adds one ResourceItem for each matching dictionary item. After a use request, the panel
 * follows server waiting events and steps back once the command ends.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class HireSecondResearcherPanel : CaptionPanel
{
    private Scroll _scroll;

    /// <summary>
    /// Virtual hook for the top spacing; the default spacer is 16.
    /// </summary>
    protected virtual void AddTopBorder(DynamicControl bg)
    {
        bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }

    #region dynamic_content

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Items_Store_Dialog.Connected_Win_Name_Prophet;

        BackgroundControl bg = AddChild<BackgroundControl>();
        AddTopBorder(bg);
        _scroll = bg.AddChild<Scroll>();
        bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));

        FillList();
    }

    private void FillList()
    {
        // Nothing is rebuilt while a bought item is still waiting to be used.
        if (BuyableItem.WaitingForUse)
            return;

        _scroll.CleanChilds();

        foreach (KeyValuePair<int, DictionaryInfo.Item> pair in CoreBase.Game.Dictionary.Items)
        {
            // Only dictionary items of type 51 pass this filter.
            if ((int)pair.Value.Type != 51)
            {
                continue;
            }

            // Items with access type 1 appear only when the player's items already hold their id.
            if ((int)pair.Value.AccessType == 1 &&
                !CoreBase.Game.User.Items.ContainsKey(pair.Value.Id))
            {
                continue;
            }

            ResourceItem item = IoCSetup.Resolve<ResourceItem>();

            item.SetItem(pair.Value);

            item.UseClick += UseClickHandler;

            _scroll.AddChild<ResourceItem>(item);
        }

        _scroll.Update();
    }

    private void UseClickHandler(BaseItem.UseItemData data)
    {
        // Money clicks return without sending anything.
        if (data.Money)
            return;

        SoundManager.Instance.PlaySoundByName("apply_subject");

        CoreBase.Server.Item.UseItem(Data.CityId, data.Item.Id, data.Count);
        // Result is marked on the click data as soon as the request is sent, without waiting for
        // the server.
        data.Result = true;

        // The handler attached here ignores None, detaches itself on the first other command, and
        // goes back only when that command is End.
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        if (command == CommandWaitingType.None)
            return;

        Server.BasePlugin.Waiting -= WaitUseCommandHandler;

        if (command != CommandWaitingType.End)
            return;

        PanelManager.Back();
    }

    #endregion dynamic_content
}
