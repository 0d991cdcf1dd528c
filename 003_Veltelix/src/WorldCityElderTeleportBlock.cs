/*
 * The teleport panel for a world location. On creation it looks up the teleport item, shows its
 * name and icon, checks the seven move conditions, and asks the server how many teleport items
 * this kingdom needs. The item and the condition record are stored in Data under "item" and
 * "conditions". The conditions, how-to-get and confirm dialogs receive this Data and read those
 * keys. The server reply comes through a self-removing event handler that compares the user's item
 * count with the need and fills the count label.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class WorldCityElderTeleportBlock : DialogControl
{
    /// <summary>
    /// The number of teleport items the user owns. It is 0 when the user has none, and it is set
    /// only when the server reply arrives.
    /// </summary>
    protected long _itemsCount;
    /// <summary>
    /// The dictionary entry of the teleport item. It is set in CreateControls and shared with the
    /// child dialogs through Data.
    /// </summary>
    protected DictionaryInfo.Item _item;
    private readonly Property<string> _privateItemNameProperty = new Property<string>();
    private readonly Property<string> _privateItemCountProperty = new Property<string>();
    private readonly Property<Texture2D> _privateIconImageProperty = new Property<Texture2D>();
    /// <summary>
    /// Text of the form met-of-total for the condition counter, filled by CheckConditions.
    /// </summary>
    private readonly Property<string> _privateConditionsCountProperty = new Property<string>();
    /// <summary>
    /// True only when all seven conditions hold. The move button relies on it.
    /// </summary>
    private readonly Property<bool> _privateCanMoveProperty = new Property<bool>();
    /// <summary>
    /// True when the owned items cover the count the server says is needed.
    /// </summary>
    private readonly Property<bool> _privateHasItemsProperty = new Property<bool>();
    /// <summary>
    /// Stays false until the server reply has been handled, then turns true.
    /// </summary>
    private readonly Property<bool> _privateShowItemsInfoProperty = new Property<bool>();

    public WorldCityElderTeleportBlock()
        : base("World/ElderTeleport/LocationElderTeleportBlock")
    {
    }

    public Property<string> ItemNameProperty
    {
        get
        {
            return _privateItemNameProperty;
        }
    }

    public string ItemName
    {
        get
        {
            return ItemNameProperty.GetValue();
        }
        set
        {
            ItemNameProperty.SetValue(value);
        }
    }

    public Property<string> ItemCountProperty
    {
        get
        {
            return _privateItemCountProperty;
        }
    }

    public string ItemCount
    {
        get
        {
            return ItemCountProperty.GetValue();
        }
        set
        {
            ItemCountProperty.SetValue(value);
        }
    }

    public Property<Texture2D> IconImageProperty
    {
        get
        {
            return _privateIconImageProperty;
        }
    }

    public Texture2D IconImage
    {
        get
        {
            return IconImageProperty.GetValue();
        }
        set
        {
            IconImageProperty.SetValue(value);
        }
    }

    public Property<string> ConditionsCountProperty
    {
        get
        {
            return _privateConditionsCountProperty;
        }
    }

    public string ConditionsCount
    {
        get
        {
            return ConditionsCountProperty.GetValue();
        }
        set
        {
            ConditionsCountProperty.SetValue(value);
        }
    }

    public Property<bool> CanMoveProperty
    {
        get
        {
            return _privateCanMoveProperty;
        }
    }

    public bool CanMove
    {
        get
        {
            return CanMoveProperty.GetValue();
        }
        set
        {
            CanMoveProperty.SetValue(value);
        }
    }

    public Property<bool> HasItemsProperty
    {
        get
        {
            return _privateHasItemsProperty;
        }
    }

    public bool HasItems
    {
        get
        {
            return HasItemsProperty.GetValue();
        }
        set
        {
            HasItemsProperty.SetValue(value);
        }
    }

    public Property<bool> ShowItemsInfoProperty
    {
        get
        {
            return _privateShowItemsInfoProperty;
        }
    }

    public bool ShowItemsInfo
    {
        get
        {
            return ShowItemsInfoProperty.GetValue();
        }
        set
        {
            ShowItemsInfoProperty.SetValue(value);
        }
    }

    /// <summary>
    /// NGUI-style color tags in brackets. Each colored span is closed with [-].
    /// </summary>
    protected virtual string TextColor
    {
        get
        {
            return "[dca563]";
        }
    }

    protected virtual string ItemMisColor
    {
        get
        {
            return "[d20b07]";
        }
    }

    protected virtual string ItemColor
    {
        get
        {
            return "[ffe49c]";
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _item = DataHelper.GetItemInfo(Braredex.Vikings.Server.API.Dictionary.ItemType.ELDER_TELEPORT, false);
        ItemName = (string) Language.Items.Name[_item.Id];
        SetImage(IconImageProperty, _item.IconURL, false);
        // A placeholder count until the server reply replaces it.
        ItemCount = TextColor + "--/--[-]";
        // Stored before any dialog can open, since the conditions, how-to-get and confirm dialogs
        // read the item from Data.
        Data.Set("item", _item);
        CheckConditions();
        // Conditions are computed from local state first. The item count needs a server round trip
        // and fills in later.
        GetTeleportNeededCountItem();
    }

    /// <summary>
    /// Counts how many of the seven conditions hold and records each in a new
    /// ElderTeleportConditionsData. num2 is both the total shown and the count required for
    /// CanMove.
    /// </summary>
    private void CheckConditions()
    {
        int num = 0;
        int num2 = 7;
        Data.WorldLocationData worldLocation = Data.WorldLocation;
        ElderTeleportConditionsData elderTeleportConditionsData = new ElderTeleportConditionsData();
        Data.KingdomData value;
        // If the kingdom of the location's Z is unknown, the method returns before any count,
        // label or Data update. CanMove and ConditionsCount keep their previous values, and no
        // condition record is stored.
        if (!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(worldLocation.Point.Z, out value))
        {
            return;
        }
        float constant = CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.ELDER_TELEPORT_KINGDOM_CITY_LIMIT);
        // Free space means fewer cities than the limit. A kingdom exactly at the limit fails this
        // condition.
        if (value.LocationsCount < constant)
        {
            num++;
            elderTeleportConditionsData.HasFreeSpace = true;
        }
        // Account age and, further down, the cooldown both pass at zero or fewer remaining
        // seconds.
        if (DataHelper.GetUserRegistrationRemainingSecondsToElderTeleport() <= 0.0)
        {
            num++;
            elderTeleportConditionsData.IsOldAccount = true;
        }
        // The current city's castle must be at least the minimum level. Equal counts as met.
        if (CoreBase.Game.User.CurrentCity.Castle.Level >= CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.ELDER_TELEPORT_MIN_CASTLE_LVL))
        {
            num++;
            elderTeleportConditionsData.HasMinCastleLevel = true;
        }
        System.Collections.Generic.Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, Data.CityResourceData> resources = CoreBase.Game.User.CurrentCity.Resources;
        // Each resource must be strictly below its own limit. The five checks set separate flags
        // but together count as one condition, so a city over any one limit loses exactly one
        // point. For example, too much food alone gives 6 of 7.
        if (resources[Braredex.Vikings.Server.API.Dictionary.ResourceType.FOOD].Value < CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.ELDER_TELEPORT_FOOD_RESOURCE_LIMIT))
        {
            elderTeleportConditionsData.HasAcceptableFoodCount = true;
        }
        if (resources[Braredex.Vikings.Server.API.Dictionary.ResourceType.WOOD].Value < CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.ELDER_TELEPORT_WOOD_RESOURCE_LIMIT))
        {
            elderTeleportConditionsData.HasAcceptableWoodCount = true;
        }
        if (resources[Braredex.Vikings.Server.API.Dictionary.ResourceType.METAL].Value < CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.ELDER_TELEPORT_METAL_RESOURCE_LIMIT))
        {
            elderTeleportConditionsData.HasAcceptableMetalCount = true;
        }
        if (resources[Braredex.Vikings.Server.API.Dictionary.ResourceType.STONE].Value < CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.ELDER_TELEPORT_STONE_RESOURCE_LIMIT))
        {
            elderTeleportConditionsData.HasAcceptableStoneCount = true;
        }
        if (resources[Braredex.Vikings.Server.API.Dictionary.ResourceType.SILVER].Value < CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.ELDER_TELEPORT_SILVER_RESOURCE_LIMIT))
        {
            elderTeleportConditionsData.HasAcceptableSilverCount = true;
        }
        if (elderTeleportConditionsData.HasAcceptableFoodCount && elderTeleportConditionsData.HasAcceptableWoodCount && elderTeleportConditionsData.HasAcceptableMetalCount && elderTeleportConditionsData.HasAcceptableStoneCount && elderTeleportConditionsData.HasAcceptableSilverCount)
        {
            num++;
        }
        // Having no alliance counts as met.
        if (CoreBase.Game.User.Alliance == null)
        {
            num++;
            elderTeleportConditionsData.WithoutAlly = true;
        }
        // Whether the current city can move at all is decided by the city manager.
        if (CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
        {
            num++;
            elderTeleportConditionsData.CanMoveCity = true;
        }
        if (DataHelper.GetUserRemainingSecondsToElderTeleport() <= 0.0)
        {
            num++;
            elderTeleportConditionsData.IsTeleportCooldownAvailable = true;
        }
        // Fills the localized N-of-N template. The met count goes in the text color and the total
        // in bold item color. For example, 6 and 7 give a label with 6 closed by [-] and a bold 7.
        ConditionsCount = TextColor + string.Format(Language.Researches_Dialog.NOfN, num + "[-]", ItemColor + "[b]" + num2 + "[/b][-]");
        // The item count is not part of this check, only the seven conditions.
        CanMove = (num == num2);
        // Replaces any earlier record, so a dialog opened afterwards sees the latest check.
        Data.Set("conditions", elderTeleportConditionsData);
    }

    private void GetTeleportNeededCountItem()
    {
        // The handler is subscribed before the request is sent. It removes itself on the first
        // reply, so each request updates the panel once. The request names the kingdom by the
        // location's Z.
        CoreBase.Server.City.NeededElderTeleportItemsCountChanged += UpdateNeededItemsCountHandler;
        CoreBase.Server.City.RequestNeededItemsCount(Data.WorldLocation.Point.Z);
    }

    /// <summary>
    /// count is the number of teleport items the server reports as needed for this kingdom.
    /// </summary>
    protected virtual void UpdateNeededItemsCountHandler(int count)
    {
        CoreBase.Server.City.NeededElderTeleportItemsCountChanged -= UpdateNeededItemsCountHandler;
        Data.ItemData userItem = DataHelper.GetUserItem(Braredex.Vikings.Server.API.Dictionary.ItemType.ELDER_TELEPORT);
        // A user with no teleport item entry counts as having 0.
        _itemsCount = (userItem != null) ? userItem.Count : 0L;
        // Enough items means owned is at least needed. For example, 3 owned and 2 needed sets
        // HasItems to true, while 1 owned and 2 needed does not.
        HasItems = (_itemsCount >= count);
        SetItemsCount(count);
        ShowItemsInfo = true;
    }

    protected virtual void SetItemsCount(int count)
    {
        // With enough items the owned count is bold in the item color. Otherwise it is in the
        // warning color without bold. For example, 1200 owned and 5 needed gives x1,200/5, with
        // the needed part in the text color.
        if (HasItems)
        {
            ItemCount = string.Concat(new string[]
            {
                ItemColor,
                "[b]x",
                Helper.FormatNumberWithSeparator(_itemsCount, ",", false),
                "[/b][-]",
                TextColor,
                "/",
                count.ToString(),
                "[-]"
            });
        }
        else
        {
            ItemCount = string.Concat(new string[]
            {
                ItemMisColor,
                "x",
                Helper.FormatNumberWithSeparator(_itemsCount, ",", false),
                "[-]",
                TextColor,
                "/",
                count.ToString(),
                "[-]"
            });
        }
    }

    public void OnConditionsClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
        // The conditions dialog receives this panel's Data, so it reads the record stored by the
        // latest CheckConditions.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldCityElderTeleportConditionsDialog>(), Data, -1f);
    }

    public void OnInfoClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
        // The info dialog is opened without data.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldCityElderTeleportInfoDialog>(), null, -1f);
    }

    public void OnHowGetBtnClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldCityElderTeleportHowGetDialog>(), Data, -1f);
    }

    /// <summary>
    /// Conditions are checked again at click time, so changes since the panel opened are taken into
    /// account and a fresh record is stored. If any condition fails, the conditions dialog opens
    /// instead of the confirmation.
    /// </summary>
    public void OnMoveBtnClick()
    {
        CheckConditions();
        if (CanMove)
        {
            SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldCityElderTeleportConfirmDialog>(), Data, -1f);
        }
        else
        {
            OnConditionsClick();
        }
    }
}
