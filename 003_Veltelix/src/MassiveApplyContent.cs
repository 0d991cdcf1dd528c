/*
 * Drives a dialog for buying, using, or buying-and-using many units of one item at once.
 * CreateControls reads the mode, item id, optional human provider and completion callback from the
 * control's Data. It then sets the button captions and, for the chosen mode, which buttons and
 * which cost and result rows are visible, and builds the slider. The slider's upper bound comes
 * from CalcMaxItemsNumber, which takes the owned or affordable count and clamps it by
 * CalcMaxItemsLimit's per-type cap. UpdatePrice is handed to the slider as its callback and
 * refreshes the cost and the previewed result. The click handlers read the slider's selected
 * count, pass a UseItemData to the callback and close the parent panel, so CreateControls must
 * have run before any of them.
 */
using EZData;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MassiveApplyContent : DynamicControl
{
    /// <summary>
    /// Named icon slots with the default values 0 (None) through 11 (MemoryPoint) in declaration
    /// order; SetItemActionIcon writes raw integers to ItemActionIcon rather than these members.
    /// </summary>
    private enum ItemIcon
    {
        None,
        Exp,
        Time,
        Food,
        Wood,
        Stone,
        Iron,
        Silver,
        Energy,
        Vip,
        CounselorEnergy,
        MemoryPoint
    }

    /// <summary>
    /// Item types whose result preview is hidden in Use and BuyAndUse modes. The list is static, so
    /// every instance shares it, and it starts empty; CreateControls only reads it.
    /// </summary>
    protected static readonly List<Braredex.Vikings.Server.API.Dictionary.ItemType> ItemTypesWithHiddenAction = new List<Braredex.Vikings.Server.API.Dictionary.ItemType>();

    /// <summary>
    /// Which dialog variant is shown; read once from Data under the key "mode" and used both for
    /// button visibility and for choosing how the slider's upper bound is computed.
    /// </summary>
    private MassiveActionConst.Mode _mode;

    /// <summary>
    /// Upper bound handed to the slider; recomputed by CalcMaxItemsNumber on each UpdateSlider
    /// call. It can be zero, and it goes below zero when a per-type cap does.
    /// </summary>
    private long _maxItemsNumber;

    /// <summary>
    /// Dictionary entry for the item, looked up by the "itemId" value; every price, cap and preview
    /// calculation reads it.
    /// </summary>
    private DictionaryInfo.Item _item;

    private bool _isUpdateByInput;

    private bool _isUpdateBySlider;

    private bool _isUpdateByButtons;

    /// <summary>
    /// Callback taken from Data under "massive_apply_action". When it is null the buttons only
    /// close the panel, after the money check in Buy and BuyAndUse.
    /// </summary>
    private UnityEngine.Events.UnityAction<BaseItem.UseItemData> _massiveAction;

    /// <summary>
    /// Each private EZData property below backs a public XxxProperty accessor, exposed for data
    /// binding, and a plain value wrapper that forwards to GetValue and SetValue; the code writes
    /// through the wrappers.
    /// </summary>
    private readonly EZData.Property<string> _privateUseButtonTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateBuyButtonTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateBuyAndUseButtonTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateCancelButtonTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateUseButtonVisibleProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateBuyAndUseButtonVisibleProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateSectionTitleProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateCountLabelProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateItemCostValueProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateItemActionVisibleProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateItemActionValueProperty = new EZData.Property<string>();

    private readonly EZData.Property<int> _privateItemActionIconProperty = new EZData.Property<int>();

    private readonly EZData.Property<bool> _privateItemCostVisibleProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateItemActionLabelProperty = new EZData.Property<string>();

    private readonly EZData.Property<UnityEngine.Texture2D> _privateImageProperty = new EZData.Property<UnityEngine.Texture2D>();

    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

    /// <summary>
    /// Holds the slider context. Its value starts as null and is filled on the first UpdateSlider
    /// call, so Slider is null until CreateControls reaches that step.
    /// </summary>
    public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);

    public Property<string> UseButtonTextProperty
    {
        get
        {
            return this._privateUseButtonTextProperty;
        }
    }

    public string UseButtonText
    {
        get
        {
            return this.UseButtonTextProperty.GetValue();
        }
        set
        {
            this.UseButtonTextProperty.SetValue(value);
        }
    }

    public Property<string> BuyButtonTextProperty
    {
        get
        {
            return this._privateBuyButtonTextProperty;
        }
    }

    public string BuyButtonText
    {
        get
        {
            return this.BuyButtonTextProperty.GetValue();
        }
        set
        {
            this.BuyButtonTextProperty.SetValue(value);
        }
    }

    public Property<string> BuyAndUseButtonTextProperty
    {
        get
        {
            return this._privateBuyAndUseButtonTextProperty;
        }
    }

    public string BuyAndUseButtonText
    {
        get
        {
            return this.BuyAndUseButtonTextProperty.GetValue();
        }
        set
        {
            this.BuyAndUseButtonTextProperty.SetValue(value);
        }
    }

    public Property<string> CancelButtonTextProperty
    {
        get
        {
            return this._privateCancelButtonTextProperty;
        }
    }

    public string CancelButtonText
    {
        get
        {
            return this.CancelButtonTextProperty.GetValue();
        }
        set
        {
            this.CancelButtonTextProperty.SetValue(value);
        }
    }

    public Property<bool> UseButtonVisibleProperty
    {
        get
        {
            return this._privateUseButtonVisibleProperty;
        }
    }

    public bool UseButtonVisible
    {
        get
        {
            return this.UseButtonVisibleProperty.GetValue();
        }
        set
        {
            this.UseButtonVisibleProperty.SetValue(value);
        }
    }

    public Property<bool> BuyButtonVisibleProperty
    {
        get
        {
            return this._privateBuyButtonVisibleProperty;
        }
    }

    public bool BuyButtonVisible
    {
        get
        {
            return this.BuyButtonVisibleProperty.GetValue();
        }
        set
        {
            this.BuyButtonVisibleProperty.SetValue(value);
        }
    }

    public Property<bool> BuyAndUseButtonVisibleProperty
    {
        get
        {
            return this._privateBuyAndUseButtonVisibleProperty;
        }
    }

    public bool BuyAndUseButtonVisible
    {
        get
        {
            return this.BuyAndUseButtonVisibleProperty.GetValue();
        }
        set
        {
            this.BuyAndUseButtonVisibleProperty.SetValue(value);
        }
    }

    public Property<string> SectionTitleProperty
    {
        get
        {
            return this._privateSectionTitleProperty;
        }
    }

    public string SectionTitle
    {
        get
        {
            return this.SectionTitleProperty.GetValue();
        }
        set
        {
            this.SectionTitleProperty.SetValue(value);
        }
    }

    public Property<string> CountLabelProperty
    {
        get
        {
            return this._privateCountLabelProperty;
        }
    }

    public string CountLabel
    {
        get
        {
            return this.CountLabelProperty.GetValue();
        }
        set
        {
            this.CountLabelProperty.SetValue(value);
        }
    }

    public Property<string> ItemCostValueProperty
    {
        get
        {
            return this._privateItemCostValueProperty;
        }
    }

    public string ItemCostValue
    {
        get
        {
            return this.ItemCostValueProperty.GetValue();
        }
        set
        {
            this.ItemCostValueProperty.SetValue(value);
        }
    }

    public Property<bool> ItemActionVisibleProperty
    {
        get
        {
            return this._privateItemActionVisibleProperty;
        }
    }

    public bool ItemActionVisible
    {
        get
        {
            return this.ItemActionVisibleProperty.GetValue();
        }
        set
        {
            this.ItemActionVisibleProperty.SetValue(value);
        }
    }

    public Property<string> ItemActionValueProperty
    {
        get
        {
            return this._privateItemActionValueProperty;
        }
    }

    public string ItemActionValue
    {
        get
        {
            return this.ItemActionValueProperty.GetValue();
        }
        set
        {
            this.ItemActionValueProperty.SetValue(value);
        }
    }

    public Property<int> ItemActionIconProperty
    {
        get
        {
            return this._privateItemActionIconProperty;
        }
    }

    public int ItemActionIcon
    {
        get
        {
            return this.ItemActionIconProperty.GetValue();
        }
        set
        {
            this.ItemActionIconProperty.SetValue(value);
        }
    }

    public Property<bool> ItemCostVisibleProperty
    {
        get
        {
            return this._privateItemCostVisibleProperty;
        }
    }

    public bool ItemCostVisible
    {
        get
        {
            return this.ItemCostVisibleProperty.GetValue();
        }
        set
        {
            this.ItemCostVisibleProperty.SetValue(value);
        }
    }

    public Property<string> ItemActionLabelProperty
    {
        get
        {
            return this._privateItemActionLabelProperty;
        }
    }

    public string ItemActionLabel
    {
        get
        {
            return this.ItemActionLabelProperty.GetValue();
        }
        set
        {
            this.ItemActionLabelProperty.SetValue(value);
        }
    }

    public Property<Texture2D> ImageProperty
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

    public Property<string> TitleProperty
    {
        get
        {
            return this._privateTitleProperty;
        }
    }

    public string Title
    {
        get
        {
            return this.TitleProperty.GetValue();
        }
        set
        {
            this.TitleProperty.SetValue(value);
        }
    }

    public Property<string> DescriptionProperty
    {
        get
        {
            return this._privateDescriptionProperty;
        }
    }

    public string Description
    {
        get
        {
            return this.DescriptionProperty.GetValue();
        }
        set
        {
            this.DescriptionProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Wrapper over SliderEzVariableContext; setting it replaces the context's value.
    /// </summary>
    public SliderContext Slider
    {
        get
        {
            return this.SliderEzVariableContext.Value;
        }
        set
        {
            this.SliderEzVariableContext.Value = value;
        }
    }

    /// <summary>
    /// Source of level, XP and spell-power figures for caps and bonuses. It comes from Data, or
    /// from a type-based fallback in CreateControls when Data gives none.
    /// </summary>
    public HumanDataProvider HumanProvider { get; protected set; }

    public MassiveApplyContent() : base("MassiveApplyContent")
    {
    }

    /// <summary>
    /// Wraps text in bracketed color markup. For example, Colorise("Axe", "fee3a0") returns
    /// "[fee3a0]Axe[-]", where [-] ends the color. Without a color argument the text is tagged
    /// ffffff.
    /// </summary>
    private string Colorise(string text, string color = "ffffff")
    {
        return string.Format("[{0}]{1}[-]", color, text);
    }

    /// <summary>
    /// Runs the base cleanup, then disposes the slider context if UpdateSlider ever created one. A
    /// control whose CreateControls stopped before the slider step has a null Slider here.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        if (this.Slider != null)
        {
            this.Slider.Dispose();
        }
    }

    /// <summary>
    /// Builds the dialog state from Data in a fixed order: captions, mode, item, human provider and
    /// callback, then the mode-specific visibility, and last the slider, price and icon.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        this.HumanProvider = base.Data.HumanProvider;
        // All four button captions are set in every mode; only their visibility flags differ by
        // mode.
        this.UseButtonText = Language.Common.Apply;
        this.BuyButtonText = Language.Common.Buy;
        this.BuyAndUseButtonText = Language.Common.BuyAndApply;
        this.CancelButtonText = Language.Common.Cancel;
        this.ItemActionLabel = Language.Items_Mass_Use.resultUsing;
        // The mode and item id are read from Data; the id indexes the game dictionary's Items
        // collection.
        this._mode = base.Data.Get<MassiveActionConst.Mode>("mode");
        int num = base.Data.Get<int>("itemId");
        this._item = CoreBase.Game.Dictionary.Items[num];
        // When Data supplies no provider, counselor energy items and counselor XP items read from
        // the active counselor, and every other type reads from the user's hero. CalcMaxItemsLimit
        // and FormatItemActionValue depend on this choice.
        if (this.HumanProvider == null)
        {
            Braredex.Vikings.Server.API.Dictionary.ItemType type = this._item.Type;
            if (type == Braredex.Vikings.Server.API.Dictionary.ItemType.StayUnitCounselorEnergy || type == Braredex.Vikings.Server.API.Dictionary.ItemType.CounselorEnergyBershark || type == Braredex.Vikings.Server.API.Dictionary.ItemType.CounselorEnergyAccuracy || type == Braredex.Vikings.Server.API.Dictionary.ItemType.ExpCouncilor)
            {
                this.HumanProvider = ActiveCounselorDataProvider.Instance;
            }
            else
            {
                this.HumanProvider = UserHeroDataProvider.Instance;
            }
        }
        // May be null; every click handler tests it before invoking.
        this._massiveAction = base.Data.Get<UnityEngine.Events.UnityAction<BaseItem.UseItemData>>("massive_apply_action");
        // Everything below needs the item; with a null item the dialog keeps only the captions set
        // above.
        if (this._item != null)
        {
            // Title is set before the switch because each SetXxxSectionTitle method inserts it.
            this.Title = (string)Language.Items.Name[this._item.Id];
            MassiveActionConst.Mode mode = this._mode;
            // A mode outside these three leaves every action button, the cost row and the result
            // row hidden.
            switch (mode)
            {
                case MassiveActionConst.Mode.Use:
                {
                    this.SetUseSectionTitle();
                    this.UseButtonVisible = true;
                    // The result row is shown unless the item type is listed in
                    // ItemTypesWithHiddenAction.
                    this.ItemActionVisible = !MassiveApplyContent.ItemTypesWithHiddenAction.Contains(this._item.Type);
                    break;
                }
                // Buy mode never sets ItemActionVisible, so the result row stays at its default
                // and ManualSetHeight applies.
                case MassiveActionConst.Mode.Buy:
                {
                    this.SetBuySectionTitle();
                    this.BuyButtonVisible = true;
                    this.ItemCostVisible = true;
                    break;
                }
                case MassiveActionConst.Mode.BuyAndUse:
                {
                    this.SetBuyAndUseSectionTitle();
                    this.BuyAndUseButtonVisible = true;
                    this.ItemActionVisible = !MassiveApplyContent.ItemTypesWithHiddenAction.Contains(this._item.Type);
                    this.ItemCostVisible = true;
                    break;
                }
            }
            // Takes effect only when the result row is hidden; otherwise the widget keeps its own
            // height.
            this.ManualSetHeight(567);
            // Picks the amount-only label unless the cost row is visible, which happens in Buy and
            // BuyAndUse.
            this.CountLabel = ((!this.ItemCostVisible) ? Language.Items_Mass_Use.amountItems : Language.Items_Mass_Use.amountAndPrice);
            base.SetImage(this.ImageProperty, this._item.IconURL, false);
            this.Description = (string)Language.Items.Description_tech[this._item.Id];
            // The slider must exist before UpdatePrice, which reads Slider.SelectedCount; the
            // slider starts with zero selected.
            this.UpdateSlider(0);
            this.UpdatePrice();
            this.SetItemActionIcon();
        }
    }

    /// <summary>
    /// Sets the widget height one frame later through Helper.Wait1Frame, and only when the result
    /// row is hidden. The check runs at call time, so a later change to ItemActionVisible does not
    /// cancel a pending resize.
    /// </summary>
    protected virtual void ManualSetHeight(int height)
    {
        if (!this.ItemActionVisible)
        {
            Helper.Wait1Frame(delegate ()
            {
                this.UIWidget.height = height;
            }, null, false);
        }
    }

    /// <summary>
    /// Virtual so a derived dialog can supply its own title. It inserts Title wrapped in fee3a0
    /// color markup into the mass-use format string.
    /// </summary>
    protected virtual void SetUseSectionTitle()
    {
        this.SectionTitle = string.Format(Language.Items_Mass_Use.massUseItems, this.Colorise(this.Title, "fee3a0"));
    }

    /// <summary>
    /// Same pattern as the use title, with the mass-buy format string.
    /// </summary>
    protected virtual void SetBuySectionTitle()
    {
        this.SectionTitle = string.Format(Language.Items_Mass_Use.massBuyItems, this.Colorise(this.Title, "fee3a0"));
    }

    /// <summary>
    /// Same pattern again, with the mass buy-and-use format string.
    /// </summary>
    protected virtual void SetBuyAndUseSectionTitle()
    {
        this.SectionTitle = string.Format(Language.Items_Mass_Use.massBuyAndUseItems, this.Colorise(this.Title, "fee3a0"));
    }

    /// <summary>
    /// Recomputes the maximum and reuses the existing slider context if there is one. It then
    /// re-initialises the slider with the given selection, a step of 1, this control as owner,
    /// UpdatePrice as its callback and a plain {0} number format.
    /// </summary>
    private void UpdateSlider(int selectedUnits = 0)
    {
        this.CalcMaxItemsNumber();
        this.Slider = (this.Slider ?? new SliderContext());
        this.Slider.Init(selectedUnits, this._maxItemsNumber, 1L, this, new Action(this.UpdatePrice), "{0}");
    }

    /// <summary>
    /// Use mode allows up to the owned count, or zero when the user holds none of the item. The
    /// other modes allow as many units as the smaller of the user's money and the
    /// MassiveBuyMaxPrice constant can pay for. For example, with 5000 money, a cap of 3000 and
    /// RealMoney 250, the minimum is 3000 and 3000 / 250 = 12. The quotient is integral, so partial
    /// units are dropped, and RealMoney must be non-zero.
    /// </summary>
    private void CalcMaxItemsNumber()
    {
        long num = this.CalcMaxItemsLimit();
        if (this._mode == MassiveActionConst.Mode.Use)
        {
            Data.ItemData userItem = DataHelper.GetUserItem(this._item.Id);
            this._maxItemsNumber = ((userItem == null) ? 0L : userItem.Count);
        }
        else
        {
            this._maxItemsNumber = (int)Math.Min((float)CoreBase.Game.User.Money, CoreBase.Game.Dictionary.Commons[Braredex.Vikings.Server.API.Dictionary.CommonConstants.MassiveBuyMaxPrice].Value) / this._item.RealMoney;
        }
        // Clamps by the per-type cap: with 40 owned and a cap of 4 spell-power units, the slider
        // maximum is 4.
        this._maxItemsNumber = Math.Min(this._maxItemsNumber, num);
    }

    /// <summary>
    /// Returns a per-type cap for the modes that apply the item, or long.MaxValue (no cap) for Buy
    /// mode and for item types not handled below. Each cap is the number of units needed to reach a
    /// maximum, rounded up, so the last unit may overshoot.
    /// </summary>
    private long CalcMaxItemsLimit()
    {
        long num = long.MaxValue;
        if (this._mode == MassiveActionConst.Mode.Use || this._mode == MassiveActionConst.Mode.BuyAndUse)
        {
            Braredex.Vikings.Server.API.Dictionary.ItemType type = this._item.Type;
            if (type != Braredex.Vikings.Server.API.Dictionary.ItemType.ExpWarriors)
            {
                if (type != Braredex.Vikings.Server.API.Dictionary.ItemType.ExpCouncilor)
                {
                    switch (type)
                    {
                        // Spell power and counselor energy give the units needed to refill the
                        // provider. With capacity 100, current 35 and Value 20, (100 - 35) / 20 =
                        // 3.25 rounds up to 4; a full provider gives 0.
                        case Braredex.Vikings.Server.API.Dictionary.ItemType.SpellPower:
                        case Braredex.Vikings.Server.API.Dictionary.ItemType.StayUnitCounselorEnergy:
                        {
                            num = (long)Math.Ceiling(((double)this.HumanProvider.SpellPowerCapacity - (double)this.HumanProvider.SpellPower) / (double)this._item.Value);
                            break;
                        }
                        // Counts the points still missing to the VipLevels entry keyed by the
                        // collection's count. With 5000 points there, 4200 held and Value 300, 800
                        // / 300 = 2.67 rounds up to 3. A user at or past that entry gets a cap of
                        // zero or below.
                        case Braredex.Vikings.Server.API.Dictionary.ItemType.AddVipPoints:
                        {
                            int points = CoreBase.Game.Dictionary.VipLevels[CoreBase.Game.Dictionary.VipLevels.Count].Points;
                            float num2 = (float)points - CoreBase.Game.User.VipPoints;
                            num = (long)Math.Ceiling((double)(num2 / (float)this._item.Value));
                            break;
                        }
                        // Same pattern against the HeroSets entry keyed by its count, using the
                        // current city hero's SetsPoints.
                        case Braredex.Vikings.Server.API.Dictionary.ItemType.MemoryPoint:
                        {
                            float requeredPoints = CoreBase.Game.Dictionary.HeroSets[CoreBase.Game.Dictionary.HeroSets.Count].RequeredPoints;
                            float num2 = requeredPoints - CoreBase.Game.User.CurrentCity.Hero.SetsPoints;
                            num = (long)Math.Ceiling((double)(num2 / (float)this._item.Value));
                            break;
                        }
                    }
                }
                else
                {
                    // Counselor XP sums, as a percentage, the council building bonus, the
                    // CouncelorExpGain research, the counselor effects for this provider's
                    // counselor data and the CounselorXp boost. FormatItemActionValue sums the
                    // same terms, and the two must stay in step so the cap matches the preview.
                    double buildingBonus = DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.Council, DictionaryInfo.BuildingBonusType.CouncelorXpGainBonus, CoreBase.Game.User.CurrentCityId);
                    double num3 = buildingBonus + (double)DataHelper.GetUserResearchValuesSum(new Braredex.Vikings.Server.API.Dictionary.ResearchType[]
                    {
                        Braredex.Vikings.Server.API.Dictionary.ResearchType.CouncelorExpGain
                    }) + (double)DataHelper.GetAllEffectsBonusValue<DictionaryInfo.HumanEffect>(Braredex.Vikings.Server.API.Dictionary.EffectBonusType.HeroXpBonus, Braredex.Vikings.Server.API.Effects.EffectRole.Am, (DataHelper.HumanSetup?)(this.HumanProvider.HumanData as Data.CounselorData), new Predicate<DictionaryInfo.HumanEffect>((DictionaryInfo.HumanEffect h) => h.HumanType == Braredex.Vikings.Server.API.Dictionary.HeroType.Council)) + DataHelper.GetBoostBonuses(new Braredex.Vikings.Server.API.Dictionary.BoostType[]
                    {
                        Braredex.Vikings.Server.API.Dictionary.BoostType.CounselorXp
                    });
                    long num4 = this.CalcExpPointsToMax(this.HumanProvider);
                    // Each unit yields Value scaled by 1 plus the bonus times 0.01. With 10000 XP
                    // to go, Value 1000 and a bonus of 25, 10000 / 1250 = 8 units, while 10001 XP
                    // would need 9.
                    num = (long)Math.Ceiling((double)num4 / ((double)this._item.Value * (1.0 + num3 * 0.009999999776482582)));
                }
            }
            else
            {
                // Hero XP sums the building bonus, both hero research lines, the class armor
                // bonus, both hero XP boosts, hero effects and current competition bonuses. These
                // are the same terms as in FormatItemActionValue's ExpWarriors branch.
                double buildingBonus2 = DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.PalaceWarrior, DictionaryInfo.BuildingBonusType.HeroXpGainBonus, CoreBase.Game.User.CurrentCityId);
                double num5 = buildingBonus2 + (double)DataHelper.GetUserResearchValuesSum(new Braredex.Vikings.Server.API.Dictionary.ResearchType[]
                {
                    Braredex.Vikings.Server.API.Dictionary.ResearchType.HeroExpGain1,
                    Braredex.Vikings.Server.API.Dictionary.ResearchType.HeroExpGain2
                }) + (double)DataHelper.GetHeroArmorBonus(Braredex.Vikings.Server.API.Dictionary.CharacterType.Class) + (double)DataHelper.GetBoostBonuses(new Braredex.Vikings.Server.API.Dictionary.BoostType[]
                {
                    Braredex.Vikings.Server.API.Dictionary.BoostType.HeroXp,
                    Braredex.Vikings.Server.API.Dictionary.BoostType.HeroXpPremium
                }) + (double)DataHelper.GetAllEffectsBonusValue<DictionaryInfo.HumanEffect>(Braredex.Vikings.Server.API.Dictionary.EffectBonusType.HeroXpBonus, Braredex.Vikings.Server.API.Effects.EffectRole.Am, null, new Predicate<DictionaryInfo.HumanEffect>((DictionaryInfo.HumanEffect h) => h.HumanType == Braredex.Vikings.Server.API.Dictionary.HeroType.Am)) + (double)CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(Braredex.Vikings.Server.API.BonusType.HeroXpGain);
                long num4 = this.CalcExpPointsToMax(this.HumanProvider);
                // Same rounding as the counselor case, using the hero bonus sum.
                num = (long)Math.Ceiling((double)num4 / ((double)this._item.Value * (1.0 + num5 * 0.009999999776482582)));
            }
        }
        return num;
    }

    /// <summary>
    /// Walks from the top level down and sums the XP still needed to reach the top. With
    /// LevelsCount 5, Level 3, Xp 40, xp(5) = 500 and xp(4) = 300, the total is 500 + (300 - 40) =
    /// 760. At the top level the first step already takes the else branch and adds xp(LevelsCount)
    /// - Xp. With fewer than two levels the loop never runs and 0 is returned.
    /// </summary>
    private long CalcExpPointsToMax(HumanDataProvider humanData)
    {
        long num = 0L;
        for (int i = humanData.LevelsCount; i >= 2; i--)
        {
            int xpForLevel = humanData.GetXpForLevel(i);
            // Levels above the next one are still wholly ahead, so their full requirement counts.
            if (i > humanData.Level + 1)
            {
                num += (long)xpForLevel;
            }
            else
            {
                // The next level is partly done, so current Xp is subtracted. The loop stops here,
                // so levels at or below the current one are never added.
                num += (long)(xpForLevel - humanData.Xp);
                break;
            }
        }
        return num;
    }

    /// <summary>
    /// Called once from CreateControls and handed to the slider as its callback. Cost is the
    /// selected count times RealMoney, so 12 units at 250 show 3000 formatted with a comma
    /// separator; the result preview is recomputed with it.
    /// </summary>
    private void UpdatePrice()
    {
        this.ItemCostValue = Helper.FormatNumberWithSeparator((double)(this.Slider.SelectedCount * this._item.RealMoney), ",", false);
        this.ItemActionValue = this.FormatItemActionValue();
    }

    /// <summary>
    /// Maps the item type to the integer shown by the result icon; types not listed leave
    /// ItemActionIcon unchanged.
    /// </summary>
    private void SetItemActionIcon()
    {
        switch (this._item.Type)
        {
            case Braredex.Vikings.Server.API.Dictionary.ItemType.ExpCouncilor:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.ExpWarriors:
            {
                this.ItemActionIcon = 1;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.ItemType.Food2Hours:
            {
                this.ItemActionIcon = 3;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.ItemType.Wood2Hours:
            {
                this.ItemActionIcon = 4;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.ItemType.Stone2Hours:
            {
                this.ItemActionIcon = 6;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.ItemType.People2Hours:
            {
                this.ItemActionIcon = 7;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.ItemType.Iron2Hours:
            {
                this.ItemActionIcon = 5;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.ItemType.SpellPower:
            {
                this.ItemActionIcon = 8;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.ItemType.StayUnitCounselorEnergy:
            {
                this.ItemActionIcon = 10;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddVipPoints:
            {
                this.ItemActionIcon = 9;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MemoryPoint:
            {
                this.ItemActionIcon = 11;
                break;
            }
            // Timed effects and the other listed types share icon 2.
            case Braredex.Vikings.Server.API.Dictionary.ItemType.CouncelorHealth:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HouseReputation20:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HouseReputation50:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HouseReputationE20:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HouseReputationE50:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HourQuestB:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddAttackHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddAttackHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddDefenceHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddDefenceHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestWoodHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestWoodHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestFoodHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestFoodHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestStoneHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestStoneHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestIronHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestIronHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MakeUnitsPermanent:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.UnderAttackPeriod:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HourQuestE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.IncreaseResearch:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.CombatStone:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddCollectWood:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddCollectStone:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddCollectFood:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddCollectIron:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.StoneTrap:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.CounselorEnergyBershark:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.CounselorEnergyAccuracy:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.IncreaseAttack:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.IncreaseDefence:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.IncreaseHealth:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddAttackDay:
            {
                this.ItemActionIcon = 2;
                break;
            }
        }
    }

    /// <summary>
    /// Builds the result preview for the selected count in one of three ways: a duration from
    /// Value, a duration from Time, or a number from Value scaled by an XP bonus multiplier.
    /// </summary>
    private string FormatItemActionValue()
    {
        switch (this._item.Type)
        {
            // These types treat Value as seconds per unit: 3 units at Value 600 give 1800 seconds,
            // formatted by Helper.SecondsToString with a space separator.
            case Braredex.Vikings.Server.API.Dictionary.ItemType.WrathOfCoba:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.InstantArenaBattle:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.ResearchTime50:
            {
                return Helper.SecondsToString((float)this.Slider.SelectedCount * this._item.Value, " ");
            }
            // Timed effects multiply the item's Time by the count instead of Value.
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddAttackHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddAttackHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddDefenceHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddDefenceHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestWoodHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestWoodHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestFoodHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestFoodHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestStoneHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestStoneHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestIronHeroF:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddHarvestIronHeroE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MakeUnitsPermanent:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.UnderAttackPeriod:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HourQuestE:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.CouncelorHealth:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HouseReputation20:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HouseReputation50:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HouseReputationE20:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HouseReputationE50:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.HourQuestB:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.CombatStone:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddCollectWood:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddCollectStone:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddCollectFood:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddCollectIron:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.StoneTrap:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.CounselorEnergyBershark:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.CounselorEnergyAccuracy:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.IncreaseAttack:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.IncreaseDefence:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.IncreaseHealth:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.IncreaseResearch:
            case Braredex.Vikings.Server.API.Dictionary.ItemType.AddAttackDay:
            {
                return Helper.SecondsToString((double)this.Slider.SelectedCount * (double)this._item.Time, " ");
            }
            default:
            {
                // The multiplier stays 1 for all non-XP types, so their preview is count times
                // Value.
                double num = 1.0;
                switch (this._item.Type)
                {
                    case Braredex.Vikings.Server.API.Dictionary.ItemType.ExpWarriors:
                    {
                        // The hero bonus sum matches CalcMaxItemsLimit's ExpWarriors case; a bonus
                        // of 25 gives a multiplier of 1.25.
                        num = 1.0 + (DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.PalaceWarrior, DictionaryInfo.BuildingBonusType.HeroXpGainBonus, CoreBase.Game.User.CurrentCityId) + (double)DataHelper.GetUserResearchValuesSum(new Braredex.Vikings.Server.API.Dictionary.ResearchType[]
                        {
                            Braredex.Vikings.Server.API.Dictionary.ResearchType.HeroExpGain1,
                            Braredex.Vikings.Server.API.Dictionary.ResearchType.HeroExpGain2
                        }) + (double)DataHelper.GetHeroArmorBonus(Braredex.Vikings.Server.API.Dictionary.CharacterType.Class) + (double)DataHelper.GetBoostBonuses(new Braredex.Vikings.Server.API.Dictionary.BoostType[]
                        {
                            Braredex.Vikings.Server.API.Dictionary.BoostType.HeroXp,
                            Braredex.Vikings.Server.API.Dictionary.BoostType.HeroXpPremium
                        }) + (double)DataHelper.GetAllEffectsBonusValue<DictionaryInfo.HumanEffect>(Braredex.Vikings.Server.API.Dictionary.EffectBonusType.HeroXpBonus, Braredex.Vikings.Server.API.Effects.EffectRole.Am, null, new Predicate<DictionaryInfo.HumanEffect>((DictionaryInfo.HumanEffect h) => h.HumanType == Braredex.Vikings.Server.API.Dictionary.HeroType.Am)) + (double)CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(Braredex.Vikings.Server.API.BonusType.HeroXpGain)) * 0.01;
                        break;
                    }
                    // The counselor bonus sum matches CalcMaxItemsLimit's ExpCouncilor case,
                    // including the effects filtered for this provider's counselor data.
                    case Braredex.Vikings.Server.API.Dictionary.ItemType.ExpCouncilor:
                    {
                        num = 1.0 + (DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.Council, DictionaryInfo.BuildingBonusType.CouncelorXpGainBonus, CoreBase.Game.User.CurrentCityId) + (double)DataHelper.GetUserResearchValuesSum(new Braredex.Vikings.Server.API.Dictionary.ResearchType[]
                        {
                            Braredex.Vikings.Server.API.Dictionary.ResearchType.CouncelorExpGain
                        }) + (double)DataHelper.GetAllEffectsBonusValue<DictionaryInfo.HumanEffect>(Braredex.Vikings.Server.API.Dictionary.EffectBonusType.HeroXpBonus, Braredex.Vikings.Server.API.Effects.EffectRole.Am, (DataHelper.HumanSetup?)(this.HumanProvider.HumanData as Data.CounselorData), new Predicate<DictionaryInfo.HumanEffect>((DictionaryInfo.HumanEffect h) => h.HumanType == Braredex.Vikings.Server.API.Dictionary.HeroType.Council)) + (double)DataHelper.GetBoostBonuses(new Braredex.Vikings.Server.API.Dictionary.BoostType[]
                        {
                            Braredex.Vikings.Server.API.Dictionary.BoostType.CounselorXp
                        })) * 0.01;
                        break;
                    }
                }
                // Floored rather than rounded: 3 units of Value 1000 at 1.25 give 3750, and 3
                // units of Value 333 at 1.25 give 1248.75, shown as 1248.
                return Helper.FormatNumberWithSeparator(Math.Floor((double)this.Slider.SelectedCount * (double)this._item.Value * num), ",", false);
            }
        }
    }

    /// <summary>
    /// Closes the parent panel without calling the callback.
    /// </summary>
    public void CancelButtonClick()
    {
        PanelManager.Close(base.ParentPanel);
    }

    /// <summary>
    /// Acts only when the total cost fits the user's money; otherwise nothing happens and the panel
    /// stays open. The callback receives true for the boolean and the count narrowed to int.
    /// </summary>
    public void BuyButtonClick()
    {
        if ((long)this.Slider.SelectedCount * this._item.RealMoney <= CoreBase.Game.User.Money)
        {
            if (this._massiveAction != null)
            {
                UnityEngine.Events.UnityAction<BaseItem.UseItemData> massiveAction = this._massiveAction;
                BaseItem.UseItemData arg = new BaseItem.UseItemData(this._item, true, (int)this.Slider.SelectedCount);
                massiveAction(arg);
            }
            PanelManager.Close(base.ParentPanel);
        }
    }

    /// <summary>
    /// There is no money check here. The callback gets false for the boolean, unlike the two buying
    /// handlers, and the panel closes either way.
    /// </summary>
    public void UseButtonClick()
    {
        if (this._massiveAction != null)
        {
            UnityEngine.Events.UnityAction<BaseItem.UseItemData> massiveAction = this._massiveAction;
            BaseItem.UseItemData arg = new BaseItem.UseItemData(this._item, false, (int)this.Slider.SelectedCount);
            massiveAction(arg);
        }
        PanelManager.Close(base.ParentPanel);
    }

    /// <summary>
    /// Same money check and the same UseItemData arguments as BuyButtonClick; only the button that
    /// triggers it differs.
    /// </summary>
    public void BuyAndUseButtonClick()
    {
        if ((long)this.Slider.SelectedCount * this._item.RealMoney <= CoreBase.Game.User.Money)
        {
            if (this._massiveAction != null)
            {
                UnityEngine.Events.UnityAction<BaseItem.UseItemData> massiveAction = this._massiveAction;
                BaseItem.UseItemData arg = new BaseItem.UseItemData(this._item, true, (int)this.Slider.SelectedCount);
                massiveAction(arg);
            }
            PanelManager.Close(base.ParentPanel);
        }
    }
}
