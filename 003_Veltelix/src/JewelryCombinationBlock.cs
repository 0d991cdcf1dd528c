/*
 * Drives the jewelry stone combination panel: it shows how many stones of the chosen class are on
 * hand, what the next class costs in materials, money and time, and lets the player start a craft.
 * UpdateStones stores the stone, class and count, then UpdateTiles and UpdateTexts fill the tiles,
 * prices and result preview and raise events that tell listeners which state the panel is in.
 * Combine sends a click, sometimes through a mass-combination dialog, to one of three CombineBy
 * methods, and each asks the StoneProvider to craft the next class. CreateControls subscribes to
 * provider, city, building, research and VIP events that re-run parts of this refresh, and Clean
 * removes most of those subscriptions.
 */
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using UnityEngine;

public class JewelryCombinationBlock : DynamicControl
{
    /// <summary>
    /// The single craft progress layer. It is added to the parent control rather than to this
    /// block, and AddProgress creates at most one until RemoveProgress cleans it and clears the
    /// field.
    /// </summary>
    private JewelryCombinationLayer _progress;
    protected UIButton _combineButton;
    protected UIButton _donateButton;
    protected UIButton _vipFreeButton;
    protected UISprite _classSprite;
    protected UITexture _resultTexture;
    protected TweenAlpha _stoneTweenAlpha;
    protected TweenScale _stoneTweenScale;
    /// <summary>
    /// Number of stones of _currentClassType the player holds. It sets how many tiles light up and
    /// whether combining is offered.
    /// </summary>
    protected int _currentCount;
    protected StoneProvider _stoneProvider;
    /// <summary>
    /// The source class being combined. Nearly every price, icon and check reads _currentClassType
    /// + 1, the class the combination produces.
    /// </summary>
    protected MaterialClassType _currentClassType;
    protected DictionaryInfo.Stone _currentStone;
    /// <summary>
    /// Each private EZData property below backs a public Property/value pair, so the prefab can
    /// bind to the value and is updated whenever a setter calls SetValue.
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<Texture2D> _privateClassProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<string> _privateCombineResourceTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCombineTimeTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDonateTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDonateTimeTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateResultNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateResultVisibleProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateResultClassNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateClassSpriteProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateIsVipInstantCombineEnabledProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateVipRemainingTimeProperty = new EZData.Property<string>();
    /// <summary>
    /// Filled by AddCombinationTile in creation order. UpdateTilesEnabling relies on that order,
    /// enabling tiles from index 0 upward.
    /// </summary>
    protected readonly List<JewelryCombinationTile> _tiles = new List<JewelryCombinationTile>();
    /// <summary>
    /// The string passed to the base constructor is the prefab path this control loads.
    /// </summary>
    public JewelryCombinationBlock()
        : base("BuildingsPanel/Jewelry/Combination/Combination")
    {            
    }
    public EZData.Property<Texture2D> ImageProperty 
    {
        get
        {
            return this._privateImageProperty;
        }
    }
    public Texture2D Image 
    {
        get
        {
            return this.ImageProperty.GetValue();
        }
        set
        {
            this.ImageProperty.SetValue(value);
        }
    }
    public EZData.Property<Texture2D> ClassProperty 
    {
        get
        {
            return this._privateClassProperty;
        }
    }
    public Texture2D Class 
    {
        get
        {
            return this.ClassProperty.GetValue();
        }
        set
        {
            this.ClassProperty.SetValue(value);
        }
    }
    public EZData.Property<string> CombineResourceTextProperty 
    {
        get
        {
            return this._privateCombineResourceTextProperty;
        }
    }
    public string CombineResourceText 
    {
        get
        {
            return this.CombineResourceTextProperty.GetValue();
        }
        set
        {
            this.CombineResourceTextProperty.SetValue(value);
        }
    }
    public EZData.Property<string> CombineTimeTextProperty 
    {
        get
        {
            return this._privateCombineTimeTextProperty;
        }
    }
    public string CombineTimeText 
    {
        get
        {
            return this.CombineTimeTextProperty.GetValue();
        }
        set
        {
            this.CombineTimeTextProperty.SetValue(value);
        }
    }
    public EZData.Property<string> DonateTextProperty 
    {
        get
        {
            return this._privateDonateTextProperty;
        }
    }
    public string DonateText 
    {
        get
        {
            return this.DonateTextProperty.GetValue();
        }
        set
        {
            this.DonateTextProperty.SetValue(value);
        }
    }
    public EZData.Property<string> DonateTimeTextProperty 
    {
        get
        {
            return this._privateDonateTimeTextProperty;
        }
    }
    public string DonateTimeText 
    {
        get
        {
            return this.DonateTimeTextProperty.GetValue();
        }
        set
        {
            this.DonateTimeTextProperty.SetValue(value);
        }
    }
    public EZData.Property<string> ResultNameProperty 
    {
        get
        {
            return this._privateResultNameProperty;
        }
    }
    public string ResultName 
    {
        get
        {
            return this.ResultNameProperty.GetValue();
        }
        set
        {
            this.ResultNameProperty.SetValue(value);
        }
    }
    public EZData.Property<bool> ResultVisibleProperty 
    {
        get
        {
            return this._privateResultVisibleProperty;
        }
    }
    public bool ResultVisible 
    {
        get
        {
            return this.ResultVisibleProperty.GetValue();
        }
        set
        {
            this.ResultVisibleProperty.SetValue(value);
        }
    }
    public EZData.Property<string> ResultClassNameProperty 
    {
        get
        {
            return this._privateResultClassNameProperty;
        }
    }
    public string ResultClassName 
    {
        get
        {
            return this.ResultClassNameProperty.GetValue();
        }
        set
        {
            this.ResultClassNameProperty.SetValue(value);
        }
    }
    public EZData.Property<string> ClassSpriteProperty 
    {
        get
        {
            return this._privateClassSpriteProperty;
        }
    }
    public string ClassSprite 
    {
        get
        {
            return this.ClassSpriteProperty.GetValue();
        }
        set
        {
            this.ClassSpriteProperty.SetValue(value);
        }
    }
    public EZData.Property<bool> IsVipInstantCombineEnabledProperty 
    {
        get
        {
            return this._privateIsVipInstantCombineEnabledProperty;
        }
    }
    public bool IsVipInstantCombineEnabled 
    {
        get
        {
            return this.IsVipInstantCombineEnabledProperty.GetValue();
        }
        set
        {
            this.IsVipInstantCombineEnabledProperty.SetValue(value);
        }
    }
    public EZData.Property<string> VipRemainingTimeProperty 
    {
        get
        {
            return this._privateVipRemainingTimeProperty;
        }
    }
    public string VipRemainingTime 
    {
        get
        {
            return this.VipRemainingTimeProperty.GetValue();
        }
        set
        {
            this.VipRemainingTimeProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The three click handlers differ only in the payment type they pass on. Combine decides
    /// whether a quantity dialog is shown first.
    /// </summary>
    public void CombineClick()
    {
        this.Combine(ObtainType.Resources);
    }

    public void DonateClick()
    {
        this.Combine(ObtainType.Money);
    }

    public void FreeVipClick()
    {
        this.Combine(ObtainType.Free);
    }
    /// <summary>
    /// Reacts only when the combine button is enabled, a stone is set and a higher class exists. If
    /// the material stock cannot pay for one combination of the next class, it opens the resource
    /// purchase panel for that class's obtain sources. If the stock is enough, it does nothing.
    /// </summary>
    public void SilverClick()
    {
        if (!(this._combineButton == null) && this._combineButton.isEnabled && this._currentStone != null && this._currentClassType != MaterialClassType.Legendary)
        {
            long resourceCount = DataHelper.GetResourceCount(ResourceType.Material, 0);
            long value = this._currentStone.Levels[this._currentClassType + 1].ResourcePrice.Value;
            if (value > resourceCount)
            {
                PanelManager.OpenResourceBuyPanel(CoreBase.Game.User.CurrentCityId, this._currentStone.GetObtainsByLevel(this._currentClassType + 1), 1.0, 1.0);
            }
        }
    }
    /// <summary>
    /// Works like SilverClick but for money. It returns at once while VIP instant combining is on,
    /// because the donate price is then shown as zero.
    /// </summary>
    public void GoldClick()
    {
        if (this.IsVipInstantCombineEnabled)
        {
            return;
        }
        if (!(this._donateButton == null) && this._donateButton.isEnabled && this._currentStone != null && this._currentClassType != MaterialClassType.Legendary)
        {
            long money = CoreBase.Game.User.Money;
            long value = this._currentStone.Levels[this._currentClassType + 1].MoneyPrice.Value;
            if (value > money)
            {
                PanelManager.OpenNotEnoughtMoneyDialog();
            }
        }
    }
    /// <summary>
    /// Opens the information dialog for the result class (current + 1). It does nothing until a
    /// result preview has been set, which is when ResultVisible is true.
    /// </summary>
    public void InfoClick()
    {
        if (!ResultVisible)
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelData data = new PanelData();
        data.Set("state", JewelryInformationDialog.JewelryInformationState.Information);
        data.Set("class", this._currentClassType + 1);
        data.Set("stone", this._currentStone);
        PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), data);
    }
    /// <summary>
    /// Raised from UpdateTexts and IsSuitableLevel to report the panel state. ReadyToCompineEvent
    /// carries the source and target classes, and the error events carry the target class.
    /// </summary>
    public event Parameter2Handler<DictionaryInfo.Stone, MaterialClassType> NotEnoughtStoneEvent;
    public event Parameter2Handler<DictionaryInfo.Stone, MaterialClassType> MaxStoneClassEvent;
    public event Parameter3Handler<DictionaryInfo.Stone, MaterialClassType, MaterialClassType> ReadyToCompineEvent;
    public event Parameter2Handler<DictionaryInfo.Stone, MaterialClassType> LevelErrorEvent;
    public event Parameter2Handler<DictionaryInfo.Stone, MaterialClassType> ResearchErrorEvent;
    /// <summary>
    /// Raised from OnStoneAdded with the provider's stone data, the target class and the added
    /// amount.
    /// </summary>
    public event Parameter3Handler<StoneData, MaterialClassType, int> ResultEvent;
    
    /// <summary>
    /// Undoes the subscriptions made in CreateControls, so the provider and global managers stop
    /// calling into a cleaned control. It also stops the pending "scale" wait.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        this._stoneProvider.RemoveAddedListener(new Parameter3Handler<StoneData, MaterialClassType, int>(this.OnStoneAdded));
        this._stoneProvider.RemoveCraftChangedListener(new UpdateHandler<string>(this.OnStoneCraftChanged));
        this._stoneProvider.OnMaxCombineMaterialClassChanged -= new EmptyHandler(this.OnMaxCombineMaterialClassChangedHandler);
        CoreBase.Game.CityManager.ResourcesChanged -= new EmptyHandler(this.OnResourcesChanged);
        CoreBase.Game.BuildingManager.Changed -= new Parameter3Handler<UpdateTypes, int, List<string>>(this.BuildingChangedHadnler);
        CoreBase.Game.ResearchManager.Changed -= new Parameter2Handler<UpdateTypes, List<ResearchType>>(this.ResearchChangedHandler);
        CoreBase.Server.VipStatus.Changed -= new UpdateHandler<VipStatusEventData>(this.VipStatusChangedHandler);
        Helper.StopWait("scale");
    }

    /// <summary>
    /// ResetValues runs first. It zeroes _currentCount and unsubscribes ResourcesChanged, so the
    /// later UpdateTexts can subscribe again without stacking handlers.
    /// </summary>
    public void UpdateStones(DictionaryInfo.Stone stone, MaterialClassType classtype, int count)
    {
        this.ResetValues();
        this._currentCount = count;
        this._currentClassType = classtype;
        this._currentStone = stone;
        this.UpdateTiles();
        this.UpdateTexts();
    }

    /// <summary>
    /// Below eight stones it combines once at once. For example, a count of 7 crafts one stone.
    /// From eight up, for example at 9, the mass dialog opens with the stone, class and count and
    /// later calls MassiveCombineHandler with the chosen type and quantity.
    /// </summary>
    private void Combine(ObtainType requestedObtain)
    {
        if (this._currentCount < 8)
        {
            this.MassiveCombineHandler(new CombinationStoneData(requestedObtain, this._currentStone, this._currentClassType, 1));
            return;
        }
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelData data = new PanelData();
        data.Set("stone", this._currentStone);
        data.Set("classType", this._currentClassType);
        data.Set("count", this._currentCount);
        data.Set("callback", new ParameterHandler<CombinationStoneData>(MassiveCombineHandler));
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MassStoneCombinationDialog>(), data);
    }

    /// <summary>
    /// Dispatches on the payment type. Any ObtainType other than the three listed is ignored.
    /// </summary>
    private void MassiveCombineHandler(CombinationStoneData args)
    {
        switch (args.Type)
        {
            case ObtainType.Resources:
                this.CombineByResource(args.Stone, args.ClassType, args.Count);
                break;
            case ObtainType.Money:
                this.CombineByMoney(args.Stone, args.ClassType, args.Count);
                break;
            case ObtainType.Free:
                this.CombineByFree(args.Stone, args.ClassType, args.Count);
                break;
        }
    }

    /// <summary>
    /// The cost scales with the quantity. For example, a price of 500 with count 3 needs 1500
    /// materials. With only 1200 in stock, the purchase panel opens with that quantity and no craft
    /// is requested.
    /// </summary>
    private void CombineByResource(DictionaryInfo.Stone stone, MaterialClassType classType, int count)
    {
        long resourceCount = DataHelper.GetResourceCount(ResourceType.Material, 0);
        long value = stone.Levels[classType + 1].ResourcePrice.Value * count;
        if (value > resourceCount)
        {
            PanelManager.OpenResourceBuyPanel(CoreBase.Game.User.CurrentCityId, stone.GetObtainsByLevel(classType + 1), count, 1.0);
            return;
        }
        // The remove-then-add pair keeps repeated combines from piling up duplicate OnStoneAdded
        // registrations on the provider.
        this._stoneProvider.RemoveAddedListener(new Parameter3Handler<StoneData, MaterialClassType, int>(this.OnStoneAdded));
        this._stoneProvider.AddAddedListener(new Parameter3Handler<StoneData, MaterialClassType, int>(this.OnStoneAdded));
        this._stoneProvider.CraftStone(stone.Type, ObtainType.Resources, classType + 1, count);
    }

    /// <summary>
    /// The listener is re-registered before the button and money checks, so it stays registered
    /// even when this method returns early. The total cost is the unit money price times the count.
    /// </summary>
    private void CombineByMoney(DictionaryInfo.Stone stone, MaterialClassType classType, int count)
    {
        this._stoneProvider.RemoveAddedListener(new Parameter3Handler<StoneData, MaterialClassType, int>(this.OnStoneAdded));
        this._stoneProvider.AddAddedListener(new Parameter3Handler<StoneData, MaterialClassType, int>(this.OnStoneAdded));
        if (this._donateButton == null || !this._donateButton.isEnabled)
        {
            return;
        }
        long money = CoreBase.Game.User.Money;
        long value = stone.Levels[classType + 1].MoneyPrice.Value * count;
        if (value > money)
        {
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }
        this._stoneProvider.CraftStone(stone.Type, ObtainType.Money, classType + 1, count);
    }

    /// <summary>
    /// Runs only while VIP instant combining is allowed for the target class and the free button is
    /// present and enabled. FrameUpdate may disable that button when too little VIP time is left.
    /// </summary>
    private void CombineByFree(DictionaryInfo.Stone stone, MaterialClassType classType, int count)
    {
        if (!this.IsVipInstantCombineEnabled)
        {
            return;
        }
        if (this._vipFreeButton == null || !this._vipFreeButton.isEnabled)
        {
            return;
        }
        this._stoneProvider.RemoveAddedListener(new Parameter3Handler<StoneData, MaterialClassType, int>(this.OnStoneAdded));
        this._stoneProvider.AddAddedListener(new Parameter3Handler<StoneData, MaterialClassType, int>(this.OnStoneAdded));
        this._stoneProvider.CraftStone(stone.Type, ObtainType.Free, classType + 1, count);
    }

    /// <summary>
    /// A legendary source has no higher class, so all tiles stay disabled. Otherwise the first
    /// _currentCount tiles light up. For example, a count of 2 enables tiles 0 and 1, and any count
    /// of 4 or more enables all four base tiles.
    /// </summary>
    private void UpdateTiles()
    {
        if (this._currentClassType == MaterialClassType.Legendary)
        {
            this.UpdateTilesEnabling(0, this._currentStone, this._currentClassType);
            return;
        }
        this.UpdateTilesEnabling(this._currentCount, this._currentStone, this._currentClassType);
    }

    /// <summary>
    /// Undefined means no stone is selected yet, so nothing is shown. The VIP flag is refreshed
    /// first because the ready branch reads it to price the donate option.
    /// </summary>
    private void UpdateTexts()
    {
        if (this._currentClassType == MaterialClassType.Undefined)
        {
            return;
        }
        else
        {
            this.IsVipInstantCombineEnabled = this._stoneProvider.CanInstantCraft(this._currentClassType + 1);

            // Legendary is the top class. The panel is blanked and MaxStoneClassEvent tells
            // listeners there is nothing to combine into.
            if (this._currentClassType == MaterialClassType.Legendary)
            {
                this.ResetValues();
                if (this.MaxStoneClassEvent != null)
                {
                    this.MaxStoneClassEvent(this._currentStone, this._currentClassType);
                }
                return;
            }
            else if (this._currentCount >= 4)
            {
                this.UpdateCombineTimeText();
                this.UpdateResources(this._currentStone);
                long moneyPrice = this._currentStone.Levels[this._currentClassType + 1].MoneyPrice.Value;

                if (this.IsVipInstantCombineEnabled)
                {
                    // With VIP instant combining on, the donate label shows 0 instead of the money
                    // price.
                    moneyPrice = 0L;
                }
                // The NGUI color tag opens the colored span and "[-]" closes it.
                this.DonateText = this.ResourcesTextColor() + Helper.ConvertIntNumberToString(moneyPrice, 10000, true) + "[-]";
                this._resultTexture.alpha = 0.7f;
                this.SetResult(this._currentStone);
                if (!this.IsSuitableLevel())
                {
                    return;
                }

                if (this.ReadyToCompineEvent != null)
                {
                    this.ReadyToCompineEvent(this._currentStone, this._currentClassType, this._currentClassType + 1);
                }
                this.SetButtonsEnabled(true);
                // ResourcesChanged is subscribed only in the ready state, so the material price
                // color follows the stock. ResetValues removes the subscription on the next
                // refresh.
                CoreBase.Game.CityManager.ResourcesChanged += new EmptyHandler(this.OnResourcesChanged);
                return;
            }
            else
            {
                // With one to three stones, subclasses may show a custom message through
                // SetDisableCombineText. A count of zero skips it, but the result preview and
                // NotEnoughtStoneEvent still fire.
                if (this._currentCount < 4 && this._currentCount > 0)
                {
                    this.SetDisableCombineText(this._currentStone, this._currentClassType);
                }
                this.SetResult(this._currentStone);
                if (this.NotEnoughtStoneEvent != null)
                {
                    this.NotEnoughtStoneEvent(this._currentStone, this._currentClassType);
                }
                // The result is ignored here. The call is made for its side effects: it disables
                // the buttons and raises the level or research error events.
                this.IsSuitableLevel();
                return;
            }
        }
    }

    /// <summary>
    /// Colors the material price of one combination by affordability. When the price is above the
    /// stock, the not-enough color is used. OnResourcesChanged calls this again whenever the city
    /// resources change.
    /// </summary>
    private void UpdateResources(DictionaryInfo.Stone stone)
    {
        long resourceCount = DataHelper.GetResourceCount(ResourceType.Material, 0);
        long value = stone.Levels[this._currentClassType + 1].ResourcePrice.Value;
        if (value > resourceCount)
        {
            this.CombineResourceText = this.NotEnoughTextColor() + Helper.ConvertIntNumberToString(value, 10000, true) + "[-]";
        }
        else
        {
            this.CombineResourceText = this.ResourcesTextColor() + Helper.ConvertIntNumberToString(value, 10000, true) + "[-]";
        }
    }

    /// <summary>
    /// Puts the panel into its empty state: zero times and prices, hidden result, idle stone
    /// animation, disabled buttons, cleared images, and the first four tiles enabled with no stone.
    /// It also stops listening to resource changes.
    /// </summary>
    public void ResetValues()
    {
        this._currentCount = 0;
        this.CombineTimeText = Helper.SecondsToString(0, " ");
        this.DonateTimeText = Helper.SecondsToString(0, " ");
        this.DonateText = this.ResourcesTextColor() + "0";
        this.CombineResourceText = this.ResourcesTextColor() + "0";
        this.ResultName = string.Empty;
        this.ResultClassName = string.Empty;
        this.ResultVisible = false;
        this.ResetStoneAnimation();
        this.SetButtonsEnabled(false);
        this.ClearResultImages();
        this.UpdateTilesEnabling(4, null, MaterialClassType.Undefined);
        CoreBase.Game.CityManager.ResourcesChanged -= new EmptyHandler(this.OnResourcesChanged);
    }

    /// <summary>
    /// Returns true only when the provider allows combining into the next class. When it does not,
    /// the buttons are disabled and the cause is reported: LevelErrorEvent if the required building
    /// level is above the current one and that event has a subscriber, otherwise ResearchErrorEvent
    /// if the required research is still at level zero. In any other case it returns false
    /// silently.
    /// </summary>
    private bool IsSuitableLevel()
    {
        if (!this._stoneProvider.CanCombineStoneMaterialClass(this._currentClassType + 1))
        {
            this.SetButtonsEnabled(false);
            BuildingData buildingByType = DataHelper.GetBuildingByType(this._stoneProvider.BuildingType, 0);
            int num = this._stoneProvider.BuildingLevelByClassType(this._currentClassType + 1);
            if (num > buildingByType.Level && this.LevelErrorEvent != null)
            {
                this.LevelErrorEvent(this._currentStone, this._currentClassType + 1);
                return false;
            }
            ResearchType type = this._stoneProvider.ResearchTypeByClassType(this._currentClassType + 1);
            if (type != ResearchType.Undefined && DataHelper.GetUserResearchLevel(type) == 0)
            {
                this.ResearchErrorEvent(this._currentStone, this._currentClassType + 1);
                return false;
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// The order matters. The provider must be read from Data before the tiles and listeners use
    /// it. InitComponents must run before ResetValues, which touches the tweens and buttons.
    /// CheckCraft runs last, so an ongoing craft is shown over the reset state.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        this._stoneProvider = this.Data.Get<StoneProvider>("stoneProvider");
        this.AddCombinationTiles();
        this._stoneProvider.AddAddedListener(new Parameter3Handler<StoneData, MaterialClassType, int>(this.OnStoneAdded));
        this._stoneProvider.AddCraftChangedListener(new UpdateHandler<string>(this.OnStoneCraftChanged));
        this._stoneProvider.OnMaxCombineMaterialClassChanged += new EmptyHandler(this.OnMaxCombineMaterialClassChangedHandler);
        this.InitComponents();
        this.ResetValues();
        this.CheckCraft();
        CoreBase.Game.BuildingManager.Changed += new Parameter3Handler<UpdateTypes, int, List<string>>(this.BuildingChangedHadnler);
        CoreBase.Game.ResearchManager.Changed += new Parameter2Handler<UpdateTypes, List<ResearchType>>(this.ResearchChangedHandler);
        CoreBase.Server.VipStatus.Changed += new UpdateHandler<VipStatusEventData>(this.VipStatusChangedHandler);
    }

    /// <summary>
    /// Hook for subclasses, called when one to three stones are held. The base version shows
    /// nothing.
    /// </summary>
    protected virtual void SetDisableCombineText(DictionaryInfo.Stone stone, MaterialClassType classtype)
    {
    }

    /// <summary>
    /// Hook called after a crafted stone arrives. The base version does nothing.
    /// </summary>
    protected virtual void ResetTexts()
    {
    }

    /// <summary>
    /// Tiles are resolved with their local position and added both as children and to _tiles, whose
    /// order decides which ones light up first.
    /// </summary>
    protected void AddCombinationTile(Vector3 position)
    {
        JewelryCombinationTile child = IoCSetup.Resolve<JewelryCombinationTile>(position);
        this.AddChild(child);
        this._tiles.Add(child);
    }

    /// <summary>
    /// Tile i is enabled exactly when i &lt; enabledTiles. A negative value disables all tiles, and
    /// values past the tile count enable them all.
    /// </summary>
    protected void UpdateTilesEnabling(int enabledTiles, DictionaryInfo.Stone stone, MaterialClassType classtype)
    {
        for (int i = 0; i < this._tiles.Count; i++)
        {
            this._tiles[i].SetEnabled(i < enabledTiles, stone, classtype);
        }
    }

    /// <summary>
    /// Does nothing unless both the combine and donate buttons were found. The free button is set
    /// together with them.
    /// </summary>
    protected virtual void SetButtonsEnabled(bool enabled)
    {
        if (this._combineButton == null || this._donateButton == null)
        {
            return;
        }
        this._vipFreeButton.isEnabled = enabled;
        this._donateButton.isEnabled = enabled;
        this._combineButton.isEnabled = enabled;
    }

    /// <summary>
    /// Clears the result icon and class image. A fully transparent color hides the class sprite
    /// instead of deactivating it.
    /// </summary>
    protected virtual void ClearResultImages()
    {
        this.SetImage(this.ImageProperty, null, false);
        this.SetImageFromResource(this.ClassProperty, null, false, false);
        this.ClassSprite = null;
        if (this._classSprite != null)
        {
            this._classSprite.color = new Color(0f, 0f, 0f, 0f);
        }
    }
    /// <summary>
    /// The base layout is four tiles, two on each side of the result element at the same height.
    /// This matches the four-stone threshold used in UpdateTexts and ResetValues.
    /// </summary>
    protected virtual void AddCombinationTiles()
    {
        this.AddCombinationTile(new Vector3(-270f, 87f));
        this.AddCombinationTile(new Vector3(-148f, 87f));
        this.AddCombinationTile(new Vector3(143f, 87f));
        this.AddCombinationTile(new Vector3(265f, 87f));
    }

    /// <summary>
    /// The alpha tween, scale tween and result texture all sit on the same "ResultElement/Texture"
    /// object, so the two animations act on one widget.
    /// </summary>
    protected virtual void InitComponents()
    {
        this._combineButton = this.FindAndGetComponent<UIButton>("Combine");
        this._donateButton = this.FindAndGetComponent<UIButton>("Donate");
        this._vipFreeButton = this.FindAndGetComponent<UIButton>("Free");
        this._classSprite = this.FindAndGetComponent<UISprite>("ResultElement/MaterialClass");
        this._stoneTweenAlpha = this.FindAndGetComponent<TweenAlpha>("ResultElement/Texture");
        this._stoneTweenScale = this.FindAndGetComponent<TweenScale>("ResultElement/Texture");
        this._resultTexture = this.FindAndGetComponent<UITexture>("ResultElement/Texture");
    }

    /// <summary>
    /// NGUI color tags placed before price text. Subclasses can override both colors.
    /// </summary>
    protected virtual string ResourcesTextColor()
    {
        return "[FFE49C]";
    }

    protected virtual string NotEnoughTextColor()
    {
        return "[FF0000]";
    }
    /// <summary>
    /// Restores progress for crafts already queued when the panel opens. Each entry sets the
    /// current stone and a class one below its target, because AddProgress adds one back. Only the
    /// first entry creates a layer, since AddProgress returns once _progress is set. Later entries
    /// still overwrite the current stone and class.
    /// </summary>
    protected void CheckCraft()
    {
        foreach (StoneCraftData stoneCraftData in this._stoneProvider.GetStonesCraftQueueData())
        {
            this._currentStone = stoneCraftData.Stone;
            this._currentClassType = stoneCraftData.ClassType - 1;
            this.AddProgress(stoneCraftData.Key);
        }
    }
    /// <summary>
    /// Add shows a progress layer for the new queue key and Remove drops it. Updates are ignored
    /// here, because the layer gets its own data when it is created.
    /// </summary>
    protected void OnStoneCraftChanged(UpdateTypes type, string data)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                this.AddProgress(data);
                break;
            case UpdateTypes.Update:
                break;
            case UpdateTypes.Remove:
                this.RemoveProgress();
                break;
            default:
                break;
        }
    }

    private void RemoveProgress()
    {
        if (this._progress != null)
        {
            this._progress.Clean();
            this._progress = null;
        }
    }

    /// <summary>
    /// The layer is built from the queue data for the key, this block's preferred size and the
    /// target class. It is added to Parent, and Parent.Update runs so the new child is laid out.
    /// </summary>
    private void AddProgress(string key)
    {
        if (this._progress != null)
        {
            return;
        }
        this._progress = IoCSetup.Resolve<JewelryCombinationLayer>(this._stoneProvider.GetStoneCraftQueueData(key), this.PreferableSize, this._currentClassType + 1);
        this.Parent.AddChild(this._progress);
        this.Parent.Update();
    }

    protected void OnResourcesChanged()
    {
        this.UpdateResources(this._currentStone);
    }

    /// <summary>
    /// Ignores crafts of other stones, and data that has no entry for the target class. On a match
    /// it shows the result, disables all tiles and the buttons, raises ResultEvent and plays the
    /// completion animation.
    /// </summary>
    protected virtual void OnStoneAdded(StoneData data, MaterialClassType classType, int delta)
    {
        DictionaryInfo.Stone stone = data.Stone;
        MaterialClassType type = this._currentClassType + 1;
        if (!stone.Equals(this._currentStone) || !data.Classes.ContainsKey(type))
        {
            return;
        }
        this.SetResult(stone);
        this.UpdateTilesUnabledOnStoneAdded();
        if (this.ResultEvent != null)
        {
            this.ResultEvent(data, type, delta);
        }
        this.PlayStoneCompleteAnimation();
        this.ResetTexts();
        this.SetButtonsEnabled(false);
    }
    /// <summary>
    /// Fills the preview for the target class: icon, class color on the sprite, class sprite name,
    /// visibility flag and texts. Setting ResultVisible true also enables InfoClick.
    /// </summary>
    protected void SetResult(DictionaryInfo.Stone stone)
    {
        this.SetImage(this.ImageProperty, stone.GetIconByLevel(this._currentClassType + 1));
        Color color;
        NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(this._currentClassType + 1), out color);
        if (this._classSprite != null)
        {
            this._classSprite.color = color;
        }
        this.SetStoneClass(this._currentClassType + 1);
        this.ResultVisible = true;
        this.SetResultData(stone);
    }

    protected virtual void SetResultData(DictionaryInfo.Stone stone)
    {
        this.ResultName = stone.Name;
        // The class display name comes from the text provider of whichever StoneProvider owns this
        // stone, which can differ from _stoneProvider.
        this.ResultClassName = StoneProvider.GetProviderByStone(stone).TextProvider.ClassName(this._currentClassType + 1);
    }

    protected virtual void UpdateTilesUnabledOnStoneAdded()
    {
        this.UpdateTilesEnabling(0, null, MaterialClassType.Undefined);
    }

    /// <summary>
    /// Maps the class to a sprite name. Undefined and any unlisted value leave the previous
    /// ClassSprite unchanged.
    /// </summary>
    protected virtual void SetStoneClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Simple:
                this.ClassSprite = "Simple";
                break;
            case MaterialClassType.Usual:
                this.ClassSprite = "Usual";
                break;
            case MaterialClassType.Unusual:
                this.ClassSprite = "Unusual";
                break;
            case MaterialClassType.Magic:
                    this.ClassSprite = "Magic";
                break;
            case MaterialClassType.Epic:
                this.ClassSprite = "Legendary";
                break;
            case MaterialClassType.Legendary:
                    this.ClassSprite = "Epic";
                break;
        }
    }

    /// <summary>
    /// Removals are ignored, as are the states where no next class exists. The combine time is
    /// recomputed once as soon as any changed key belongs to a building of the provider's building
    /// type.
    /// </summary>
    protected void BuildingChangedHadnler(UpdateTypes type, int cityId, List<string> keys)
    {
        if (type == UpdateTypes.Remove)
        {
            return;
        }
        if (this._currentClassType == MaterialClassType.Legendary || this._currentClassType == MaterialClassType.Undefined)
        {
            return;
        }
        for (int i = 0; i < keys.Count; i++)
        {
            BuildingData buildingData = DataHelper.GetBuildingData(keys[i], -1, false);
            if (buildingData.Building.Type != this._stoneProvider.BuildingType)
            {
                continue;
            }
            this.UpdateCombineTimeText();
            break;
        }
    }

    /// <summary>
    /// Only research updates matter. When the list contains the research required for the next
    /// class, the whole text and button state is rebuilt, because IsSuitableLevel may now pass.
    /// </summary>
    private void ResearchChangedHandler(UpdateTypes type, List<ResearchType> list)
    {
        if (type != UpdateTypes.Update)
        {
            return;
        }
        if (this._currentClassType == MaterialClassType.Legendary || this._currentClassType == MaterialClassType.Undefined)
        {
            return;
        }
        ResearchType researchType = this._stoneProvider.ResearchTypeByClassType(this._currentClassType + 1);
        foreach (ResearchType current in list)
        {
            if (current != researchType)
            {
                continue;
            }
            this.UpdateTexts();
            break;
        }
    }

    /// <summary>
    /// Divides the base time by one plus the provider's bonus percentage and rounds up. For
    /// example, 3600 s with a 20 bonus gives 3600 / 1.2 = 3000 s, and 100 s with a 30 bonus gives
    /// 76.92, rounded to 77 s.
    /// </summary>
    private void UpdateCombineTimeText()
    {
        if (this._currentStone == null)
        {
            return;
        }
        int num = (int)Math.Ceiling((double)this._currentStone.Levels[this._currentClassType + 1].Time / (1.0 + this._stoneProvider.CraftTimeBonus / 100.0));
        this.CombineTimeText = Helper.SecondsToString((double)num, " ");
    }

    /// <summary>
    /// When the provider's maximum combinable class changes, the panel is rebuilt with the same
    /// stone, class and count. This happens only when the next class is now allowed. If it is not,
    /// IsSuitableLevel has already disabled the buttons and raised its errors.
    /// </summary>
    private void OnMaxCombineMaterialClassChangedHandler()
    {
        if (this._currentStone == null)
        {
            return;
        }
        if (!this.IsSuitableLevel())
        {
            return;
        }
        this.UpdateStones(this._currentStone, this._currentClassType, this._currentCount);
    }

    /// <summary>
    /// Stops a running animation and restores the scale, then sets up the idle pulse. Alpha swings
    /// 0.8 to 0.5 and scale 1 to 0.9, each over 2 s, ping-ponging linearly.
    /// </summary>
    private void ResetStoneAnimation()
    {
        if (this._stoneTweenScale.isActiveAndEnabled)
        {
            this._stoneTweenAlpha.enabled = false;
            this._stoneTweenScale.enabled = false;
            this._stoneTweenScale.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        this._stoneTweenAlpha.Reset(0f);
        this._stoneTweenScale.Reset(0f);
        this._stoneTweenAlpha.from = 0.8f;
        this._stoneTweenAlpha.to = 0.5f;
        this._stoneTweenAlpha.duration = 2f;
        this._stoneTweenAlpha.style = UITweener.Style.PingPong;
        this._stoneTweenAlpha.method = UITweener.Method.Linear;
        this._stoneTweenScale.from = new Vector3(1f, 1f, 1f);
        this._stoneTweenScale.to = new Vector3(0.9f, 0.9f, 0.9f);
        this._stoneTweenScale.duration = 2f;
        this._stoneTweenScale.style = UITweener.Style.PingPong;
        this._stoneTweenScale.method = UITweener.Method.Linear;
        this._stoneTweenAlpha.enabled = true;
        this._stoneTweenScale.enabled = true;
    }

    /// <summary>
    /// The completion effect fades alpha 0.8 to 1 once over 1.5 s, while scale ping-pongs 1 to 1.3
    /// in 0.75 s steps. The wait of twice the scale duration, 1.5 s, covers one full
    /// grow-and-shrink.
    /// </summary>
    protected virtual void PlayStoneCompleteAnimation()
    {
        if (this._stoneTweenAlpha == null || this._stoneTweenScale == null || this._resultTexture == null)
        {
            return;
        }
        this._resultTexture.color = new Color(1f, 1f, 1f, 0.7f);
        this._stoneTweenScale.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        this._stoneTweenAlpha.Reset(0f);
        this._stoneTweenScale.Reset(0f);
        this._stoneTweenAlpha.from = 0.8f;
        this._stoneTweenAlpha.to = 1f;
        this._stoneTweenAlpha.duration = 1.5f;
        this._stoneTweenAlpha.style = UITweener.Style.Once;
        this._stoneTweenAlpha.method = UITweener.Method.EaseOut;
        this._stoneTweenScale.from = new Vector3(1f, 1f, 1f);
        this._stoneTweenScale.to = new Vector3(1.3f, 1.3f, 1.3f);
        this._stoneTweenScale.duration = 0.75f;
        this._stoneTweenScale.style = UITweener.Style.PingPong;
        this._stoneTweenScale.method = UITweener.Method.EaseOut;
        this._stoneTweenAlpha.enabled = true;
        this._stoneTweenScale.enabled = true;
        Helper.Wait(this._stoneTweenScale.duration * 2f, delegate
        {
            // The Unity null check also catches a tween whose object has been destroyed before the
            // wait ends.
            if(!this._stoneTweenAlpha)
            {
                return;
            }
            // ResetStoneAnimation switches the method to Linear. So if the idle pulse was
            // restarted during the wait, this callback leaves it running.
            if (this._stoneTweenScale.method != UITweener.Method.EaseOut)
            {
                return;
            }
            this._stoneTweenAlpha.enabled = false;
            this._stoneTweenScale.enabled = false;
            this._stoneTweenScale.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }, null, false);
    }

    /// <summary>
    /// VIP changes can switch instant combining on or off for the target class, so all texts and
    /// prices are recomputed.
    /// </summary>
    private void VipStatusChangedHandler(UpdateTypes type, VipStatusEventData data)
    {
        this.UpdateTexts();
    }

    /// <summary>
    /// Runs every frame, but only while instant combining is enabled and the VIP status time is
    /// available. It refreshes the remaining-time label and disables the free button once too
    /// little VIP time remains. It never re-enables that button.
    /// </summary>
    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        if(!this.IsVipInstantCombineEnabled)
        {
            return;
        }
        if (CoreBase.Game == null || CoreBase.Game.VipStatusManager == null || CoreBase.Game.VipStatusManager.StatusTime == null)
        {
            return;
        }
        this.VipRemainingTime = Helper.SecondsToString(CoreBase.Game.VipStatusManager.StatusTime.RemainingTime, " ");
        if (this._vipFreeButton && CoreBase.Game.VipStatusManager.IsNotEnoughTimeToUseVip)
        {
            this._vipFreeButton.isEnabled = false;
        }
    }
}
