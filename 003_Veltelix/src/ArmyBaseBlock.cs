/*
 * Abstract UI control that binds an army's hero, counselor and unit list to data properties of a
 * prefab. Subclasses supply the actual data through abstract members such as Hero, Counselor,
 * Units, ArmyData and UserId. CreateControls fills everything once by calling UpdateHero,
 * UpdateCounselor and UpdateUnits in that order. The visibility setters recompute block heights as
 * they run, so the last setter decides HeroBlockHeight. Clicks on the hero or counselor either
 * open panels for the local player's own buildings, or request another player's statistics and
 * open the enemy player panel when the matching response arrives. Clean detaches any handlers
 * still waiting for a response.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// контрол для отображения данных о армии - герой + список войск
/// </summary>
public abstract class ArmyBaseBlock : DynamicControl
{
    /// <summary>
    /// One entry per unit type in the army list. CompareTo orders entries by Fraction first and by
    /// Id within a fraction, so a sorted list keeps the units of one fraction together.
    /// </summary>
    public class UnitData : System.IComparable<UnitData>
    {
        public UnitId Id;
        /// <summary>
        /// UpdateUnits skips entries whose Count is zero or negative, so they get no slot in the
        /// grid.
        /// </summary>
        public long Count;
        public int Fraction;

        public int CompareTo(UnitData other)
        {
            if (ReferenceEquals(this, other)) return 0;
            // A non-null entry always sorts after null.
            if (ReferenceEquals(null, other)) return 1;

            // Example: Fraction 0 against Fraction 1 gives a negative result, so this entry comes
            // first whatever the Ids are; Id is compared only when the fractions are equal.
            var result = Fraction.CompareTo(other.Fraction);
            if (result != 0) return result;

            return Id.CompareTo(other.Id);
        }
    }

    /// <summary>
    /// Counter style passed to every ArmyUnit built in UpdateUnits. This class never assigns it, so
    /// unless a subclass does, it keeps Default, the first enum value.
    /// </summary>
    protected ArmyUnit.UnitCounterType _counterType;


    /// <summary>
    /// Each public X property below wraps one of these Property&lt;T&gt; objects through GetValue
    /// and SetValue, and the matching XProperty getter exposes the object itself.
    /// </summary>
    private readonly Property<int> _privateHeroBlockHeightProperty = new Property<int>();
    private readonly Property<bool> _privateHeroVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privatemarchWithHeroProperty = new Property<bool>();
    private readonly Property<string> _privateNoHeroTextProperty = new Property<string>();
    private readonly Property<string> _privateHeroNameProperty = new Property<string>();
    private readonly Property<int> _privateHeroLevelProperty = new Property<int>();
    private readonly Property<Texture2D> _privateHeroImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateNoCounselorTextProperty = new Property<string>();
    private readonly Property<bool> _privateCounselorVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateCounselorNameProperty = new Property<string>();
    private readonly Property<int> _privateCounselorLevelProperty = new Property<int>();
    private readonly Property<Texture2D> _privateCounselorImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateCounselorQualityColorProperty = new Property<string>();
    private readonly Property<int> _privateCounselorBlockHeightProperty = new Property<int>();
    private readonly Property<bool> _privatemarchWithCounselorProperty = new Property<bool>();
    private readonly Property<string> _privateUnitCountProperty = new Property<string>();
    private readonly Property<string> _privateArmyTitleTextProperty = new Property<string>();
    private readonly Property<string> _privateArmyCountTextProperty = new Property<string>();
    private readonly Property<string> _privateCounselorQualityTextProperty = new Property<string>();
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    private readonly Property<bool> _privateHeroClickEffectEnableProperty = new Property<bool>();
    private readonly Property<bool> _privateCounselorClickEffectEnableProperty = new Property<bool>();
    private readonly Property<bool> _privateFantomVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateHeroIconVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateHeroLevelVisibleProperty = new Property<bool>();


    /// <summary>
    /// A null or empty prefab name falls back to the shared Common/ArmyBaseBlock prefab.
    /// </summary>
    protected ArmyBaseBlock(string prefab = "") : base(string.IsNullOrEmpty(prefab) ? "Common/ArmyBaseBlock" : prefab)
    {
    }

    public Property<int> HeroBlockHeightProperty
    {
        get { return _privateHeroBlockHeightProperty; }
    }

    public int HeroBlockHeight
    {
        get { return HeroBlockHeightProperty.GetValue(); }
        set { HeroBlockHeightProperty.SetValue(value); }
    }

    public Property<bool> HeroVisibleProperty
    {
        get { return _privateHeroVisibleProperty; }
    }

    public bool HeroVisible
    {
        get { return HeroVisibleProperty.GetValue(); }
        set
        {
            HeroVisibleProperty.SetValue(value);
            // HeroBlockHeight becomes 266 when either portrait is shown and 168 otherwise.
            // CounselorVisible writes the same field, so whichever setter runs last decides the
            // height.
            HeroBlockHeight = (value || CounselorVisible ? 266 : 168);
        }
    }

    public Property<bool> marchWithHeroProperty
    {
        get { return _privatemarchWithHeroProperty; }
    }

    public bool HeroBlockVisible
    {
        get { return marchWithHeroProperty.GetValue(); }
        set
        {
            marchWithHeroProperty.SetValue(value);
            // Hiding the block collapses the height to 0. Showing it applies the same 266/168 rule
            // as HeroVisible.
            HeroBlockHeight =
                (value
                    ? HeroVisible || CounselorVisible
                        ? 266
                        : 168
                    : 0);
        }
    }

    public Property<string> NoHeroTextProperty
    {
        get { return _privateNoHeroTextProperty; }
    }

    public string NoHeroText
    {
        get { return NoHeroTextProperty.GetValue(); }
        set { NoHeroTextProperty.SetValue(value); }
    }

    public Property<string> HeroNameProperty
    {
        get { return _privateHeroNameProperty; }
    }

    public string HeroName
    {
        get { return HeroNameProperty.GetValue(); }
        set { HeroNameProperty.SetValue(value); }
    }

    public Property<int> HeroLevelProperty
    {
        get { return _privateHeroLevelProperty; }
    }

    public int HeroLevel
    {
        get { return HeroLevelProperty.GetValue(); }
        set { HeroLevelProperty.SetValue(value); }
    }

    public Property<Texture2D> HeroImageProperty
    {
        get { return _privateHeroImageProperty; }
    }

    public Texture2D HeroImage
    {
        get { return HeroImageProperty.GetValue(); }
        set { HeroImageProperty.SetValue(value); }
    }

    public Property<string> NoCounselorTextProperty
    {
        get { return _privateNoCounselorTextProperty; }
    }

    public string NoCounselorText
    {
        get { return NoCounselorTextProperty.GetValue(); }
        set { NoCounselorTextProperty.SetValue(value); }
    }

    public Property<bool> CounselorVisibleProperty
    {
        get { return _privateCounselorVisibleProperty; }
    }

    public bool CounselorVisible
    {
        get { return CounselorVisibleProperty.GetValue(); }
        set
        {
            CounselorVisibleProperty.SetValue(value);
            // This writes HeroBlockHeight, not CounselorBlockHeight: 266 if either portrait is
            // visible, otherwise 168. UpdateCounselor runs after UpdateHero, so this line sets the
            // final hero block height. For example, with no hero but a counselor present,
            // UpdateHero leaves 168 and this setter raises it to 266.
            HeroBlockHeight = value || HeroVisible ? 266 : CanShowHero ? 168 : 168;
        }
    }

    public Property<string> CounselorNameProperty
    {
        get { return _privateCounselorNameProperty; }
    }

    public string CounselorName
    {
        get { return CounselorNameProperty.GetValue(); }
        set { CounselorNameProperty.SetValue(value); }
    }

    public Property<int> CounselorLevelProperty
    {
        get { return _privateCounselorLevelProperty; }
    }

    public int CounselorLevel
    {
        get { return CounselorLevelProperty.GetValue(); }
        set { CounselorLevelProperty.SetValue(value); }
    }

    public Property<Texture2D> CounselorImageProperty
    {
        get { return _privateCounselorImageProperty; }
    }

    public Texture2D CounselorImage
    {
        get { return CounselorImageProperty.GetValue(); }
        set { CounselorImageProperty.SetValue(value); }
    }

    public Property<string> CounselorQualityColorProperty
    {
        get { return _privateCounselorQualityColorProperty; }
    }

    public string CounselorQualityColor
    {
        get { return CounselorQualityColorProperty.GetValue(); }
        set { CounselorQualityColorProperty.SetValue(value); }
    }

    public Property<int> CounselorBlockHeightProperty
    {
        get { return _privateCounselorBlockHeightProperty; }
    }

    public int CounselorBlockHeight
    {
        get { return CounselorBlockHeightProperty.GetValue(); }
        set { CounselorBlockHeightProperty.SetValue(value); }
    }

    public Property<bool> marchWithCounselorProperty
    {
        get { return _privatemarchWithCounselorProperty; }
    }

    public bool CounselorBlockVisible
    {
        get { return marchWithCounselorProperty.GetValue(); }
        set
        {
            marchWithCounselorProperty.SetValue(value);
            // The counselor block is 0 high when hidden. When shown, it is 266 with a visible
            // counselor and 168 without one.
            CounselorBlockHeight = value
                ? CounselorVisible ? 266 : CanShowHero ? 168 : 168
                : 0;
        }
    }

    public Property<string> UnitCountProperty
    {
        get { return _privateUnitCountProperty; }
    }

    public string UnitCount
    {
        get { return UnitCountProperty.GetValue(); }
        set { UnitCountProperty.SetValue(value); }
    }

    public Property<string> ArmyTitleTextProperty
    {
        get { return _privateArmyTitleTextProperty; }
    }

    public string ArmyTitleText
    {
        get { return ArmyTitleTextProperty.GetValue(); }
        set { ArmyTitleTextProperty.SetValue(value); }
    }

    public Property<string> ArmyCountTextProperty
    {
        get { return _privateArmyCountTextProperty; }
    }

    public string ArmyCountText
    {
        get { return ArmyCountTextProperty.GetValue(); }
        set { ArmyCountTextProperty.SetValue(value); }
    }

    public Property<string> CounselorQualityTextProperty
    {
        get { return _privateCounselorQualityTextProperty; }
    }

    public string CounselorQualityText
    {
        get { return CounselorQualityTextProperty.GetValue(); }
        set { CounselorQualityTextProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public Property<bool> HeroClickEffectEnableProperty
    {
        get { return _privateHeroClickEffectEnableProperty; }
    }

    public bool HeroClickEffectEnable
    {
        get { return HeroClickEffectEnableProperty.GetValue(); }
        set { HeroClickEffectEnableProperty.SetValue(value); }
    }

    public Property<bool> CounselorClickEffectEnableProperty
    {
        get { return _privateCounselorClickEffectEnableProperty; }
    }

    public bool CounselorClickEffectEnable
    {
        get { return CounselorClickEffectEnableProperty.GetValue(); }
        set { CounselorClickEffectEnableProperty.SetValue(value); }
    }

    public Property<bool> FantomVisibleProperty
    {
        get { return _privateFantomVisibleProperty; }
    }

    public bool FantomVisible
    {
        get { return FantomVisibleProperty.GetValue(); }
        set { FantomVisibleProperty.SetValue(value); }
    }

    public Property<bool> HeroIconVisibleProperty
    {
        get { return _privateHeroIconVisibleProperty; }
    }

    public bool HeroIconVisible
    {
        get { return HeroIconVisibleProperty.GetValue(); }
        set { HeroIconVisibleProperty.SetValue(value); }
    }

    public Property<bool> HeroLevelVisibleProperty
    {
        get { return _privateHeroLevelVisibleProperty; }
    }

    public bool HeroLevelVisible
    {
        get { return HeroLevelVisibleProperty.GetValue(); }
        set { HeroLevelVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Start/End pairs only flip the click-effect flags. The highlight stays on until the matching
    /// End call clears it.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public void HeroPressStart()
    {
        HeroClickEffectEnable = true;
    }

    public void HeroPressEnd()
    {
        HeroClickEffectEnable = false;
    }

    public void CounselorPressStart()
    {
        CounselorClickEffectEnable = true;
    }

    public void CounselorPressEnd()
    {
        CounselorClickEffectEnable = false;
    }

    public void Click()
    {
        // Both click handlers do nothing unless CanShowHeroLevel is true.
        if (!CanShowHeroLevel) return;

        SoundManager.Instance.PlaySoundByName("click_base", false);

        // For the local player's own march, this opens the palace-warrior building in the current
        // city. For anyone else, it requests that user's statistics and opens the hero tab when
        // the reply comes in.
        if (IsMyMarch) ShowMyHero(DictionaryInfo.BuildingType.PalaceWarrior);
        else ShowUserHero(UserId);
    }

    public void ClickCounselor()
    {
        if (!CanShowHeroLevel) return;

        SoundManager.Instance.PlaySoundByName("click_base", false);

        // The counselor click follows the same split, but targets the council building or the
        // counselor tab.
        if (IsMyMarch) ShowMyHero(DictionaryInfo.BuildingType.Council);
        else ShowUserCounselor(UserId);
    }

    public override Transform ContentTransform
    {
        // Points content at the units/content node of the prefab.
        get { return Find("units/content"); }
    }

    /// <summary>
    /// Written into Data under the key fraction in CreateControls. It is 0 unless a subclass
    /// overrides it.
    /// </summary>
    protected virtual int Fraction { get { return 0; } }

    private IArmyBaseBlockHelper _helper;
    public override Point PreferableSize
    {
        get
        {
            // The helper is resolved again on every read. If none is registered, the base class
            // size is used.
            _helper = IoCSetup.Resolve<IArmyBaseBlockHelper>();
            if (_helper == null) return base.PreferableSize;

            return _helper.GetPreferableSize(this);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The fraction value is published into the control's Data before the hero, counselor and
        // unit updates run.
        Data.Set("fraction", Fraction);
        // The order matters for heights: UpdateCounselor's CounselorVisible setter rewrites the
        // HeroBlockHeight that UpdateHero just set.
        UpdateHero();
        UpdateCounselor();
        UpdateUnits();
        
        // These captions are set after the updates. A subclass overriding CreateControls can
        // replace them after calling base.
        ArmyTitleText = Language.Embassy_Dialog.MembersOfReinforcement;
        ArmyCountText = Language.Embassy_Dialog.ForcesInReinforcements;
    }

    protected bool IsMyWonderReinforce
    {
        // True when the block's user is the local player.
        get { return CoreBase.Game.User.Id == UserId; }
    }
    protected abstract bool CanShowHero { get; }
    protected abstract bool CanShowHeroLevel { get; }
    protected abstract Data.HeroData Hero { get; }
    protected abstract Data.CounselorData Counselor { get; }
    
    protected void UpdateHero()
    {
        // The hero portrait appears only when showing is allowed and a hero exists. The block
        // itself is always shown, which sets HeroBlockHeight to 266 or 168 until UpdateCounselor
        // recomputes it.
        HeroVisible = CanShowHero && Hero != null;
        HeroBlockVisible = true;
        HeroLevelVisible = CanShowHeroLevel;
        NoHeroText = GetNoHeroText();

        // Without a hero, the name, level, image and fantom/boost flags keep whatever values they
        // already held.
        if (Hero == null) return;

        // The fantom and boost markers are evaluated only for the local player's own march or
        // reinforcement. For other players, those flags are left untouched.
        if (IsMyMarch || IsMyWonderReinforce)
        {
            // Any positive FantomId shows the fantom marker, and the hero boost icon is then
            // suppressed even if the boost is owned.
            FantomVisible = FantomId > 0;
            HeroIconVisible = ! FantomVisible && CoreBase.Game.User.Boosts.ContainsKey(Braredex.Vikings.Server.API.Dictionary.BoostType.Hero);
        }

        HeroName = GetHeroName();
        HeroLevel = Hero.Level;
        
        UpdateHeroImage();
    }

    protected void UpdateCounselor()
    {
        // Same gating as the hero: the counselor portrait needs CanShowHero and a non-null
        // Counselor. Its block is always shown, so CounselorBlockHeight ends up at 266 or 168.
        CounselorVisible = CanShowHero && Counselor != null;
        CounselorBlockVisible = true;
        NoCounselorText = GetNoCounselorText();

        // Without a counselor, the quality, name, level and image keep their previous values.
        if (Counselor == null) return;

        // The integer value of the Quality enum indexes the localized quality list.
        CounselorQualityText = (string) Language.Advisor.AdvisorQuality[(int) Counselor.Quality];
        CounselorName = GetCounselorName();
        CounselorLevel = Counselor.Level;

        UpdateCounselorImage();
    }

    protected virtual string GetNoCounselorText()
    {
        // Chooses between two localized messages depending on CanShowHero. Subclasses may override
        // it to supply their own text.
        return CanShowHero
            ? Language.ReportsMoreDetailed_Dialogs.AdvisorMissing
            : Language.Advisor.UpgradWatchtowerGetInformationShaman;
    }

    protected virtual string GetCounselorName()
    {
        return Counselor.Name;
    }

    protected virtual void UpdateCounselorImage()
    {
        // Both the counselor and hero images use icon index 0. The quality colour is derived from
        // the same Quality value as the quality text.
        SetImage(CounselorImageProperty, CounselorDataProvider.Create(Counselor).GetIcon(0));
        CounselorQualityColor = DataHelper.GetCounselorQualityColor(Counselor.Quality);
    }

    protected virtual string GetHeroName()
    {
        return Hero.Name;
    }

    protected virtual void UpdateHeroImage()
    {
        SetImage(HeroImageProperty, DataHelper.GetHeroSkinIcon(Hero, 0));
    }

    protected virtual string GetNoHeroText()
    {
        // Mirrors GetNoCounselorText: one localized message when showing is allowed and another
        // when it is not.
        return CanShowHero ? Language.CommandCenter_ForcesInLocations_Screen.HeroIsMissing : Language.CommandCenter_MarchMoreDetailed_Screen.ImproveBuildingWatchTowerToGetInformationAboutPresenceOfHeroInTroopOfEnemyThatIsAttackingYou;
    }

    protected virtual void UpdateUnits()
    {
        // Rebuilds the unit grid from scratch. Layout updates are locked, existing children are
        // removed, then units are placed four per centred horizontal row, with a SpacingControl(1,
        // 10) between rows. Example: nine units with positive counts give rows of 4, 4 and 1,
        // separated by two spacers.
        LockUpdate(true);
        CleanChilds();

        var units = Units;

        DynamicControl container = null;
        foreach (var unitData in units)
        {
            if (unitData.Count <= 0) continue;

            // With no ArmyData, every unit is skipped, but UnitCount below is still set from
            // UnitsCount.
            var data = ArmyData;
            if(data == null) continue;

            var isMyMarch = false;

            var marchData = data as MarchData;
            if(marchData != null) isMyMarch = true;

            var reinforceData = data as ReinforceData;
            if (reinforceData != null) isMyMarch = true;

            // ForeignMarchData is tested last, so a match here overrides the two earlier checks.
            var foreignMarchData = data as ForeignMarchData;
            if (foreignMarchData != null) isMyMarch = false;

            // A new row starts for the first placed unit and whenever the current row already
            // holds four children.
            if (container == null || container.ChildCount == 4)
            {
                if(container != null) AddChild(new SpacingControl(1, 10));
                container = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
                AddChild(container);
            }

            // The arguments follow ArmyUnit's constructor order: unit data, counter type,
            // showDetails set to true so units are clickable, and the ownership flag.
            container.AddChild(IoCSetup.Resolve<ArmyUnit>(new object[] { unitData, _counterType, true, isMyMarch }));
        }

        // The total in the header comes from UnitsCount, not from summing the listed units, and is
        // formatted without a dot separator.
        UnitCount = Helper.FormatNumberWithSeparator(UnitsCount, isUseDot: false);

        // Layout is unlocked only after all rows exist.
        LockUpdate(false);
    }

    protected abstract int FantomId { get; }
    protected abstract long UnitsCount { get; }
    protected abstract List<UnitData> Units { get; }

    protected abstract Data.BaseData ArmyData { get; }

    public override void Clean()
    {
        // Both statistic handlers are detached so a response arriving after cleanup opens no
        // panel. Removing a handler that was never added has no effect on a C# event.
        base.Clean();

        CoreBase.Game.EnemyManager.StatisticReceived -= HeroStatisticReceived;
        CoreBase.Game.EnemyManager.StatisticReceived -= CounselorStatisticReceived;
    }

    protected abstract bool IsMyMarch { get; }
    protected abstract int UserId { get; }

    private void ShowMyHero(DictionaryInfo.BuildingType type)
    {
        SoundManager.Instance.PlaySoundByName("click_base", false);

        // The lookup is limited to the local player's current city.
        var buildingsByType = DataHelper.GetBuildingsByType(type, CoreBase.Game.User.CurrentCityId);
        // If no building of the type exists, an alert naming that building is shown and nothing
        // else opens.
        if (buildingsByType.Count == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                string.Format(Language.BuildingInfo.BuildingNIsntConstructedYet, DataHelper.GetBuildingName((int)type)),
                PanelManager.Back,
                Language.Common.Back);
            return;
        }

        // Only the first building of the type is used. The counselor check below runs after the
        // lookup, so the counselor panel also needs a council building in the city.
        var buildingData = buildingsByType[0];
        //Показываем портрет советника при нажатии на него
        if (type == DictionaryInfo.BuildingType.Council && Counselor != null)
        {
            PanelManager.OpenCounselorInfoPanel(Counselor.Id, Counselor, 0);
            return;
        }

        // Reached for the palace-warrior type, or for the council when there is no counselor.
        PanelManager.OpenBuildingPanel(buildingData);
    }

    private void ShowUserHero(int userId)
    {
        // Subscribes before the request so an immediate response is not lost. The handler
        // unsubscribes itself on this user's response, so each click handles one response.
        CoreBase.Game.EnemyManager.StatisticReceived += HeroStatisticReceived;
        CoreBase.Game.EnemyManager.RequestStatistic(userId);
    }

    private void HeroStatisticReceived(UserStatistic v)
    {
        // Statistics of other players, asked for elsewhere, are not this block's.
        if (v.User.Id != UserId) return;
        CoreBase.Game.EnemyManager.StatisticReceived -= HeroStatisticReceived;
        PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Hero);
    }

    private void ShowUserCounselor(int userId)
    {
        // Same subscribe-then-request order as ShowUserHero, but the reply opens the counselor tab
        // instead.
        CoreBase.Game.EnemyManager.StatisticReceived += CounselorStatisticReceived;
        CoreBase.Game.EnemyManager.RequestStatistic(userId);
    }

    private void CounselorStatisticReceived(UserStatistic v)
    {
        // Replies for other users leave this handler attached, still waiting for the requested
        // user.
        if (v.User.Id != UserId) return;
        CoreBase.Game.EnemyManager.StatisticReceived -= CounselorStatisticReceived;
        PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Counselor);
    }
}
