/*
 * Lists armors whose dictionary category is in the filter, gathered from the current city's hero,
 * every counselor in that city and the user's armor store. CreateItems fills a scroll with one
 * JewelryArmorItem per armor plus spacers, or shows a no-armors warning when none match. Any craft
 * ArmorChanged event or item change schedules a full rebuild for the next frame. Clean removes the
 * craft subscription.
 */
using System.Collections.Generic;

using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

public class StorehouseArmorsBlockContent : VerticalDynamicContent
{
    protected Scroll _scroll;
    protected HashSet<ArmorCategory> _armorsFilter;

    protected readonly string _uniqueControlNamePrefix;

    public StorehouseArmorsBlockContent(ArmorCategory[] armorsFilter) : base("EmptyControl", 768)
    {
        // The filter is copied into a set for lookups. The name prefix comes from that set's hash
        // code and keys the deferred rebuild.
        _armorsFilter = new HashSet<ArmorCategory>(armorsFilter);
        _uniqueControlNamePrefix = _armorsFilter.GetHashCode().ToString();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CreateItems();
        CoreBase.Game.CraftManager.ArmorChanged += CraftManagerOnArmorChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CraftManager.ArmorChanged -= CraftManagerOnArmorChangedHandler;
    }

    private void UpdateItems()
    {
        RemoveItems();
        CreateItems();
    }

    private void RemoveItems()
    {
        // The scroll reference is dropped along with the children, so AddScroll creates a fresh
        // scroll on the next fill.
        CleanChilds();
        CleanScroll();
    }

    private void CreateItems()
    {
        // A set, so an entry that is equal under ArmorData's equality and appears in several
        // sources is listed once.
        HashSet<Data.ArmorData> suitableArmors = new HashSet<Data.ArmorData>();
        GetSuitableArmorsFromList(CoreBase.Game.User.CurrentCity.Hero.Armors.List, suitableArmors);
        Dictionary<int, Data.CounselorData> counselors = CoreBase.Game.User.CurrentCity.Counselors;
        foreach (KeyValuePair<int, Data.CounselorData> counselor in counselors)
        {
            GetSuitableArmorsFromList(counselor.Value.Armors.List, suitableArmors);
        }
        GetSuitableArmorsFromList(CoreBase.Game.User.Armor.Values, suitableArmors);
        if (suitableArmors.Count == 0)
        {
            AddChild(new NoItemBlock("BuildingsPanel/Blacksmith/NoArmorsWarning"));
            Update();
            return;
        }
        AddUpSpacing();
        AddScroll();
        // No sorting is applied, so display order is the set's iteration order.
        foreach (Data.ArmorData value in suitableArmors)
        {
            CreateItem(value, CoreBase.Game.Dictionary.Armors[value.Id]);
        }
        AddBottomSpacing();
        Update();
    }

    private void GetSuitableArmorsFromList(ICollection<Data.ArmorData> sourceList, ICollection<Data.ArmorData> destList)
    {
        foreach (Data.ArmorData armor in sourceList)
        {
            // Every armor needs a dictionary entry for its Id, because the indexer is used
            // directly.
            DictionaryInfo.Armor armorInfo = CoreBase.Game.Dictionary.Armors[armor.Id];
            if (_armorsFilter.Contains(armorInfo.Category))
            {
                destList.Add(armor);
            }
        }
    }

    protected virtual void AddUpSpacing()
    {
        AddChild(new VBorderSpacingControl(7));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(15));
    }

    protected virtual void AddScroll()
    {
        if (_scroll == null)
        {
            _scroll = AddChild<Scroll>();
        }
    }

    protected virtual void CleanScroll()
    {
        _scroll = null;
    }

    private void CreateItem(Data.ArmorData value, DictionaryInfo.Armor armor)
    {
        JewelryArmorItem item = IoCSetup.Resolve<JewelryArmorItem>(value, armor);
        item.OnArmorChanged += ItemArmorChangedHandler;
        // AddScroll must run before this point, because items go into _scroll.
        _scroll.AddChild(item);
        AddBetweenItemsSpacing(_scroll);
    }

    protected virtual void AddBetweenItemsSpacing(Scroll scroll)
    {
        scroll.AddChild(new VBorderSpacingControl(7));
    }

    private void CraftManagerOnArmorChangedHandler(UpdateTypes type, Data.ArmorData data)
    {
        UpdateItemsInNextFrame();
    }

    private void ItemArmorChangedHandler()
    {
        UpdateItemsInNextFrame();
    }

    private void UpdateItemsInNextFrame()
    {
        // The rebuild is deferred one frame under a key that combines the filter prefix with this
        // control's UniqueName.
        Helper.Wait1Frame(UpdateItems, _uniqueControlNamePrefix + UniqueName);
    }
}
