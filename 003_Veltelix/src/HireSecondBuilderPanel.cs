/*
 * Lists hire items in a scroll under a caption and uses the chosen one on the server. FillList
 * builds one ResourceItem for each matching dictionary item. The click handler sends the use
 * request, then listens to server waiting events and closes the panel when the command ends.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class HireSecondBuilderPanel : CaptionPanel
{
    private Scroll _scroll;

    /// <summary>
    /// Virtual so a subclass can change the top spacing; the default adds a spacer of 16.
    /// </summary>
    protected virtual void AddTopBorder (DynamicControl bg)
    {
        bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }

    #region dynamic_content

    protected override void CreateControls ()
    {
        base.CreateControls();

        Caption = Language.Items_Store_Dialog.Connected_Win_Name_SecondConstructor;

        BackgroundControl bg = AddChild<BackgroundControl>();
        AddTopBorder(bg);
        _scroll = bg.AddChild<Scroll>();
        bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));

        FillList();
    }

    private void FillList ()
    {
        // While a bought item is waiting to be used, the list is left as it is.
        if (BuyableItem.WaitingForUse)
            return;

        _scroll.CleanChilds();

        foreach (KeyValuePair<int, DictionaryInfo.Item> pair in CoreBase.Game.Dictionary.Items)
        {
            // Only dictionary items whose type is 50 are listed.
            if ((int)pair.Value.Type != 50)
            {
                continue;
            }

            // Items with access type 1 are listed only if the player's item collection already
            // contains their id.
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

    private void UseClickHandler (BaseItem.UseItemData data)
    {
        // Clicks flagged as Money are not handled here.
        if (data.Money)
            return;

        SoundManager.Instance.PlaySoundByName("apply_subject");

        CoreBase.Server.Item.UseItem(Data.CityId, data.Item.Id, data.Count);
        // Result is set on the click data right after the request is sent, before any reply
        // arrives.
        data.Result = true;

        // Waiting is subscribed only after a request. The handler ignores None, detaches on any
        // other command, and closes the panel only on End.
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    private void WaitUseCommandHandler (string message, CommandWaitingType command, int error)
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
