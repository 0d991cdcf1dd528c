/*
 * Shows one of the user's active boosts as a list item. Each shown value lives in a Property for
 * the prefab to bind to, and a plain accessor wraps it. UpdateData looks the boost up by type in
 * CoreBase.Game.User.Boosts and fills the description, remaining time, progress and icon. If the
 * boost is gone, it marks the item inactive and calls Clean. CreateControls subscribes to
 * BaseManager.PerSecondEvent and Clean unsubscribes, so the item refreshes each second only
 * between those calls and while it is active.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ActiveBoostItem : DynamicControl {
    /// <summary>
    /// UpdateData sets this to true when the boost is found and false otherwise. The per-second
    /// handler refreshes only while it is true. Subclasses may set it themselves.
    /// </summary>
    protected bool _isActive;
    private BoostType _type;
    private readonly Property<string> _privateDescriptionProperty  = new Property<string>();
    private readonly Property<string> _privateMoreAboutProperty = new Property<string>();
    private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();
    private readonly Property<double> _privateTimeSecondsProperty = new Property<double>();
    private readonly Property<double> _privateProgressProperty = new Property<double>();
    private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
    private readonly Property<bool> _privateIsInfoProperty = new Property<bool>();
    private readonly Property<bool> _privateUberEffectEnableProperty = new Property<bool>();


    /// <summary>
    /// With no prefab name, the "ActiveBoostItem" prefab is used. MoreAbout starts empty; only
    /// ShowItemBonuses turns on IsInfo and gets the underlined more-info text.
    /// </summary>
    public ActiveBoostItem(BoostType type, string prefabName = null) : base(prefabName == null ? "ActiveBoostItem" : prefabName) {
        _type = type;
        MoreAbout = string.Empty;
        if (_type == BoostType.ShowItemBonuses) {
            IsInfo = true;
            MoreAbout = "[u]" + Language.Bank_Dialog.MoreInfoOnItemBonuses + "[-]";
        }
    }

    public Property < string > DescriptionProperty {
        get {
            return _privateDescriptionProperty;
        }
    }

    public string Description {
        get {
            return DescriptionProperty.GetValue();
        }
        set {
            DescriptionProperty.SetValue(value);
        }
    }

    public Property<string> MoreAboutProperty {
        get {
            return _privateMoreAboutProperty;
        }
    }

    public string MoreAbout {
        get {
            return MoreAboutProperty.GetValue();
        }
        set {
            MoreAboutProperty.SetValue(value);
        }
    }

    public Property < string > RemainingTimeProperty {
        get {
            return _privateRemainingTimeProperty;
        }
    }

    public string RemainingTime {
        get {
            return RemainingTimeProperty.GetValue();
        }
        set {
            RemainingTimeProperty.SetValue(value);
        }
    }

    public Property < double > TimeSecondsProperty {
        get {
            return _privateTimeSecondsProperty;
        }
    }

    /// <summary>
    /// Setting this also formats the value into RemainingTime with Helper.SecondsToString, so the
    /// two stay in step.
    /// </summary>
    public double TimeSeconds {
        get {
            return TimeSecondsProperty.GetValue();
        }
        set {
            RemainingTime = Helper.SecondsToString(value);
            TimeSecondsProperty.SetValue(value);
        }
    }
    public Property < double > ProgressProperty {
        get {
            return _privateProgressProperty;
        }
    }

    public double Progress {
        get {
            return ProgressProperty.GetValue();
        }
        set {
            ProgressProperty.SetValue(value);
        }
    }
    public Property < Texture2D > IconTextureProperty {
        get {
            return _privateIconTextureProperty;
        }
    }

    public Texture2D IconTexture {
        get {
            return IconTextureProperty.GetValue();
        }
        set {
            IconTextureProperty.SetValue(value);
        }
    }
    public Property < bool > IsInfoProperty {
        get {
            return _privateIsInfoProperty;
        }
    }

    public bool IsInfo {
        get {
            return IsInfoProperty.GetValue();
        }
        set {
            IsInfoProperty.SetValue(value);
        }
    }
    public Property < bool > UberEffectEnableProperty {
        get {
            return _privateUberEffectEnableProperty;
        }
    }

    public bool UberEffectEnable {
        get {
            return UberEffectEnableProperty.GetValue();
        }
        set {
            UberEffectEnableProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Fills the item once right away, then subscribes so PerSecondEventHandler keeps it current;
    /// Clean removes the same handler.
    /// </summary>
    protected override void CreateControls() {
        base.CreateControls();

        UpdateData();

        BaseManager.PerSecondEvent += PerSecondEventHandler;
    }

    /// <summary>
    /// UpdateData also calls this when the boost is no longer among the user's boosts, which stops
    /// the per-second refreshes.
    /// </summary>
    public override void Clean() {
        base.Clean();

        BaseManager.PerSecondEvent -= PerSecondEventHandler;
    }

    public void PressStart() {
        UberEffectEnable = true;
    }

    public void PressEnd() {
        UberEffectEnable = false;
    }

    private void PerSecondEventHandler() {
        if (_isActive) {
            UpdateData();
        }
    }

    /// <summary>
    /// NONE keeps the current type, so passing it just refreshes the same boost.
    /// </summary>
    public void UpdateData(BoostType type) {
        if (type != BoostType.NONE) {
            _type = type;
        }

        UpdateData();
    }

    public virtual void UpdateData() {
        // With no user loaded nothing changes, not even _isActive.
        if (CoreBase.Game.User == null) {
            return;
        }

        Data.BoostData boost;
        if (!CoreBase.Game.User.Boosts.TryGetValue(_type, out boost)) {
            _isActive = false;
            Clean();
            return;
        }

        _isActive = true;
        Description = GetLocalizedActiveBoostDescription(boost);
        TimeSeconds = boost.RemainingTime;
        // Progress is the share of the boost already used: with TotalTime 100 and RemainingTime 25
        // it is 1 - 25/100 = 0.75. A TotalTime of 0 gives 0 rather than dividing by zero.
        Progress = boost.TotalTime != 0.0 ? 1.0 - boost.RemainingTime / boost.TotalTime : 0.0;

        DictionaryInfo.Item item;
        // The dictionary icon of the boost item is preferred. When BoostItemId has no entry, the
        // icon path of the boost type is used.
        if (CoreBase.Game.Dictionary.Items.TryGetValue(boost.BoostItemId, out item)) {
            SetImage(IconTextureProperty, item.IconURL);
        }
        else {
            string iconURL = CoreBase.Game.Dictionary.BoostTypes[_type].IconPath;
            SetImage(IconTextureProperty, iconURL);
        }
    }

    /// <summary>
    /// Picks the template by the boost Id cast to int and fills it with boostData.Value through
    /// string.Format. An index past the list's end or an empty template gives an empty string.
    /// ExpeditionSpeedUp returns its template unformatted.
    /// </summary>
    protected static string GetLocalizedActiveBoostDescription(Data.BoostData boostData) {
        int index = (int) boostData.Id;
        if (boostData.Id == BoostType.ExpeditionSpeedUp) {
            return Language.Boosts.ActiveBoostsDescription[index];
        }

        return index < Language.Boosts.ActiveBoostsDescription.Count ?
            string.IsNullOrEmpty(Language.Boosts.ActiveBoostsDescription[index]) ?
                string.Empty : string.Format(Language.Boosts.ActiveBoostsDescription[index], boostData.Value) :
            string.Empty;
    }
}
