/*
 * Shows the player's soonest-expiring visible boost or active ace, with its remaining time, and a
 * running total of boost-related items. Init subscribes two handlers. The per-second tick drives
 * UpdateData, which chooses a boost, an ace or the default icon and writes the result into
 * bindable properties. Item changes recount ItemCount, whose setter also refreshes ItemCountText.
 * _currentIconPath remembers the last boost icon so its texture is reloaded only when the path
 * changes.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class BoostButton : DynamicControl
{
    /// <summary>
    /// Path of the boost icon last loaded into IconTextureProperty. It is set to null after an ace
    /// is shown, so the next boost display reloads its image even if the path is unchanged.
    /// </summary>
    private string _currentIconPath;
    
    
    /// <summary>
    /// Backing fields are created once per control, so each public XxxProperty getter keeps
    /// returning the same instance for binding, and the plain accessors read and write through it.
    /// </summary>
    private readonly Property<bool> _privateDisplayActiveBoostProperty = new Property<bool>();
    private readonly Property<bool> _privateDisplayDefaultIconProperty = new Property<bool>();
    private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();
    private readonly Property<UnityEngine.Texture2D> _privateIconTextureProperty = new Property<UnityEngine.Texture2D>();
    private readonly Property<UnityEngine.Texture2D> _privateBackgroundIconTextureProperty = new Property<UnityEngine.Texture2D>();
    private readonly Property<bool> _privateBoostsClickEffectEnableProperty = new Property<bool>();
    private readonly Property<long> _privateItemCountProperty = new Property<long>();
    private readonly Property<string> _privateItemCountTextProperty = new Property<string>();
    private readonly Property<bool> _privateBackgroundIconVisibleProperty = new Property<bool>();
    public BoostButton() : 
            base(null)
    {
    }
    
    public Property<bool> DisplayActiveBoostProperty
    {
        get
        {
            return _privateDisplayActiveBoostProperty;
        }
    }
    
    public bool DisplayActiveBoost
    {
        get
        {
            return this.DisplayActiveBoostProperty.GetValue();
        }
        set
        {
            this.DisplayActiveBoostProperty.SetValue(value);
        }
    }
    
    public Property<bool> DisplayDefaultIconProperty
    {
        get
        {
            return _privateDisplayDefaultIconProperty;
        }
    }
    
    public bool DisplayDefaultIcon
    {
        get
        {
            return this.DisplayDefaultIconProperty.GetValue();
        }
        set
        {
            this.DisplayDefaultIconProperty.SetValue(value);
        }
    }
    
    public Property<string> RemainingTimeProperty
    {
        get
        {
            return _privateRemainingTimeProperty;
        }
    }
    
    public string RemainingTime
    {
        get
        {
            return this.RemainingTimeProperty.GetValue();
        }
        set
        {
            this.RemainingTimeProperty.SetValue(value);
        }
    }
    
    public Property<UnityEngine.Texture2D> IconTextureProperty
    {
        get
        {
            return _privateIconTextureProperty;
        }
    }
    
    public UnityEngine.Texture2D IconTexture
    {
        get
        {
            return this.IconTextureProperty.GetValue();
        }
        set
        {
            this.IconTextureProperty.SetValue(value);
        }
    }
    
    public Property<UnityEngine.Texture2D> BackgroundIconTextureProperty
    {
        get
        {
            return _privateBackgroundIconTextureProperty;
        }
    }
    
    public UnityEngine.Texture2D BackgroundIconTexture
    {
        get
        {
            return this.BackgroundIconTextureProperty.GetValue();
        }
        set
        {
            this.BackgroundIconTextureProperty.SetValue(value);
        }
    }

    public Property<bool> BoostsClickEffectEnableProperty
    {
        get
        {
            return _privateBoostsClickEffectEnableProperty;
        }
    }
    
    public bool BoostsClickEffectEnable
    {
        get
        {
            return this.BoostsClickEffectEnableProperty.GetValue();
        }
        set
        {
            this.BoostsClickEffectEnableProperty.SetValue(value);
        }
    }
    
    public Property<long> ItemCountProperty
    {
        get
        {
            return _privateItemCountProperty;
        }
    }
    
    public long ItemCount
    {
        get
        {
            return this.ItemCountProperty.GetValue();
        }
        set
        {
            this.ItemCountProperty.SetValue(value);
            // Setting ItemCount also rewrites ItemCountText, passing "," as the separator, so the
            // two stay in step. Setting ItemCountText directly leaves ItemCount untouched.
            this.ItemCountTextProperty.SetValue(Helper.FormatNumberWithSeparator(value, ",", false));
        }
    }
    
    public Property<string> ItemCountTextProperty
    {
        get
        {
            return _privateItemCountTextProperty;
        }
    }
    
    public string ItemCountText
    {
        get
        {
            return this.ItemCountTextProperty.GetValue();
        }
        set
        {
            this.ItemCountTextProperty.SetValue(value);
        }
    }
    
    public Property<bool> BackgroundIconVisibleProperty
    {
        get
        {
            return _privateBackgroundIconVisibleProperty;
        }
    }
    
    public bool BackgroundIconVisible
    {
        get
        {
            return this.BackgroundIconVisibleProperty.GetValue();
        }
        set
        {
            this.BackgroundIconVisibleProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// Resets the display flags to the default-icon state and subscribes both handlers. Nothing is
    /// computed here, so the boost view stays on the default icon until the first per-second tick,
    /// and ItemCount keeps its default of 0 until the first ItemsChanged event.
    /// </summary>
    public void Init()
    {
        DisplayActiveBoost = false;
        DisplayDefaultIcon = true;
        BoostsClickEffectEnable = false;

        CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
        BaseManager.PerSecondEvent += PerSecondEventHandler;
    }

    /// <summary>
    /// Press start and end only toggle the click-effect flag; they do not touch the boost data.
    /// </summary>
    public void BoostsPressStart()
    {
        BoostsClickEffectEnable = true;
    }

    public void BoostsPressEnd()
    {
        BoostsClickEffectEnable = false;
    }
    
    
    private void PerSecondEventHandler()
    {
        UpdateData();
    }

    /// <summary>
    /// Rebuilds the whole display on every tick from current game state. Missing user or dictionary
    /// data falls back to the default icon.
    /// </summary>
    private void UpdateData()
    {
        if (CoreBase.Game.User == null || CoreBase.Game.Dictionary == null)
        {
            ShowDefaultIcon();
            return;
        }
        
        //find first boost with smallest time
        var orderedBoosts = CoreBase.Game.User.Boosts.Values.OrderBy(x => x.RemainingTime);
        BoostData boostToShow = null;            
        // Boosts are sorted ascending by RemainingTime, so the first one that survives the filters
        // has the smallest time. VIP boosts and boosts whose dictionary entry is Undiscovered are
        // skipped, while boosts with no entry at all are still accepted. Example: times 30 (VIP),
        // 60 (Undiscovered) and 120 select the 120 boost.
        foreach (var boost in orderedBoosts)
        {
            if (DataHelper.IsVipBoost(boost.Id))
                continue;

            if (CoreBase.Game.Dictionary.BoostTypes.TryGetValue(boost.Id, out var info))
            {
                //do not show undiscovered stuff
                if (info.Category == Dictionary.BoostCategory.Undiscovered)
                    continue;
            }

            boostToShow = boost;
            break;
        }

        var aceData = DataHelper.GetActiveAce();

        
        // A missing boost or ace counts as 0, which the checks below treat as not active.
        var boostRemainingTime = boostToShow?.RemainingTime ?? 0;
        var aceRemainingTime = aceData?.RemainingTime ?? 0;
        
        // Example: boost 120 and ace 300 show the boost, while boost 400 and ace 300 show the ace.
        // Because the comparison is strict, equal times also fall through to the ace. A boost of 0
        // with an ace of 300 shows the ace.
        if (boostRemainingTime != 0)
        {
            // if boost is active and ace is not active or boost time is smaller
            if (aceRemainingTime == 0 || boostRemainingTime < aceRemainingTime)
            {
                ShowBoostInfo(boostToShow);
                return;
            }
        }

        if (aceRemainingTime != 0)
        {            
            ShowAceInfo(aceData);
            return;
        }
        
        //if we are here show default icon
        ShowDefaultIcon();
    }

    private void ShowBoostInfo(BoostData activeBoost)
    {
        // A boost chosen without a dictionary entry ends up here and shows the default icon.
        if (activeBoost == null || 
            !CoreBase.Game.Dictionary.BoostTypes.TryGetValue(activeBoost.Id, out var boostInfo))
        {
            ShowDefaultIcon();
            return;
        }

        var iconPath = boostInfo.IconPath;
        // Skined boosts show the current city's skin icon in place of the dictionary icon, but
        // only when a skin is set.
        if (boostInfo.Category == Dictionary.BoostCategory.Skined && CoreBase.Game.User.CurrentCity.BoostSkin != null)
            iconPath = CoreBase.Game.User.CurrentCity.BoostSkin.Skin.CategoryIcon;

        if (_currentIconPath != iconPath)
        {
            _currentIconPath = iconPath;
            SetImage(IconTextureProperty, _currentIconPath);
        }
        
        RemainingTime = Helper.SecondsToString(activeBoost.RemainingTime, " ");
        // A non-positive remaining time switches the active view off and turns the default icon
        // back on.
        var displayActiveBoost = activeBoost.RemainingTime > 0;
        DisplayActiveBoost = displayActiveBoost;
        DisplayDefaultIcon = !displayActiveBoost;
        // Boosts use only the main icon, so any ace background left from an earlier tick is
        // hidden.
        BackgroundIconVisible = false;
    }

    private void ShowAceInfo(AceData activeAceData)
    {
        if (activeAceData == null || 
            !CoreBase.Game.Dictionary.Aces.TryGetValue(activeAceData.Id, out var aceData))
        {
            ShowDefaultIcon();
            return;
        }
        
        // SetImage is handed over as the loader, so the ace fills both the main and the background
        // texture through the same path that boost icons use.
        DataHelper.SetAceImages(aceData, IconTextureProperty, BackgroundIconTextureProperty, SetImage);
        RemainingTime = Helper.SecondsToString(activeAceData.RemainingTime, " ");
        var displayActiveBoost = activeAceData.RemainingTime > 0;
        DisplayActiveBoost = displayActiveBoost;
        DisplayDefaultIcon = !displayActiveBoost;
        BackgroundIconVisible = true;
            
        // The ace has replaced the main texture, so the cached boost path no longer matches what
        // is shown. Clearing it forces the next boost to reload its icon.
        _currentIconPath = null;
    }

    /// <summary>
    /// Only the two display flags change here. RemainingTime, the textures and
    /// BackgroundIconVisible keep their last values.
    /// </summary>
    private void ShowDefaultIcon()
    {
        DisplayActiveBoost = false;
        DisplayDefaultIcon = true;
    }
    
    /// <summary>
    /// Both event arguments are ignored; the total is recounted from scratch on every change.
    /// </summary>
    private void ItemsChangedHandler(UpdateTypes v1, List<int> v2)
    {
        if (CoreBase.Game.User == null)
            return;
        
        long sum = 0;
        foreach (var pair in CoreBase.Game.User.Items)
        {
            // Items with no dictionary entry, or whose type maps to BoostType.None, add nothing.
            // Example: boost items with counts 3 and 5 plus a None item with count 7 give a sum of
            // 8.
            if(!CoreBase.Game.Dictionary.Items.TryGetValue(pair.Key, out var itemInfo))
                continue;
            
            var boostType = DataHelper.ItemTypeToBoostType(itemInfo);
        
            if(boostType == BoostType.None)
                continue;

            sum += pair.Value.Count;
        }

        ItemCount = sum;
    }
}
