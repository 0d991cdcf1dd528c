/*
 * Wraps one party list entry so that its heavier AssaultPartyListItem is built only the first time
 * it is shown, with a fixed size estimate reported until then. The container keeps the latest
 * party data, assault data and state, so an item created late starts current. It forwards updates
 * to an existing item and relays the item's clicks together with its own list index.
 */
using UnityEngine;

using Server;

public class AssaultPartyListItemContainer : DynamicControl
{
    protected AssaultPartyListItem _content = null;
    protected AssaultPartyData _partyData = null;
    protected AssaultData _assaultData = null;
    protected AssaultPartyListItem.PartyItemState _state;
    protected int _index = 0;
    /// <summary>
    /// Placeholder size of 768 by 120, used for layout until the item exists.
    /// </summary>
    protected Point _estimateSize;

    public Parameter2Handler<int, AssaultPartyData> Clicked = null;

    public AssaultPartyListItemContainer(AssaultPartyData partyData, AssaultData assaultData, int index, AssaultPartyListItem.PartyItemState state):
        base(null)
    {
        _partyData = partyData;
        _assaultData = assaultData;
        _state = state;
        _index = index;
        _estimateSize = new Point(768, 120);
    }

    public override Point PreferableSize
    {
        get 
        {
            // After creation, layout follows the item's own size instead of the estimate.
            return _content != null ? _content.PreferableSize : _estimateSize;
        }
    }

    public void SetContentVisible(bool isVisible)
    {
        if (_content == null)
        {
            if (!isVisible)
            {
                return;
            }
            else
            {
                CreateItem();
                if (_content == null)
                {
                    return;
                }

                AddChild(_content);
                // Calls AddChild and Update only on the first show; later calls just toggle
                // visibility.
                Update();
            }
        }
        else if (_content.IsCreated)
        {
            // Hiding only deactivates the item's object and never destroys it; nothing happens
            // while the item is not yet created.
            _content.Instance.SetActive(isVisible);
        }
    }

    public void UpdateDestination(Data.LocationData data)
    {
        if (_content != null)
        {
            _content.userDestinationLocation = data;
        }
    }

    public void UpdateItem(AssaultPartyData assaultPartyData, AssaultData assaultData, AssaultPartyListItem.PartyItemState itemState)
    {
        _partyData = assaultPartyData;
        _assaultData = assaultData;
        _state = itemState;

        if (_content != null)
        {
            _content.UpdateItem(assaultPartyData, assaultData, itemState, true);
        }
    }

    protected void CreateItem()
    {
        // Builds the item from the stored values, so updates made before creation carry over.
        _content = IoCSetup.Resolve<AssaultPartyListItem>(new object[] {_partyData, _assaultData, _index, _state});
        _content.Clicked += AssaultPartyClickHandler;
    }

    private void AssaultPartyClickHandler(AssaultPartyData v)
    {
        if (Clicked != null)
        {
            // Adds this entry's index so the listener can tell entries apart.
            Clicked(_index, v);
        }
    }

    public override void Clean()
    {
        if (_content != null)
        {
            // Detaches the relay so the item stops calling back into this container.
            _content.Clicked -= AssaultPartyClickHandler;
        }

        base.Clean();            
    }
}
