/*
 * One row of the unit-send list: it shows a unit's name, type, icon and tier, and a slider picks
 * how many of that unit to send. CreateControls looks the unit up in the game dictionary, fills
 * the display values, initialises the slider with UpdateCount as its callback and subscribes to
 * keyboard visibility. UpdateCount turns each selection change into a count difference and
 * bonus-adjusted capacities and reports them through Changed, using the percentages that
 * UpdateBonuses stores. Clean reverses the setup.
 */
using System;
using System.Collections;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// UI für eine Einheit in der Liste
/// </summary>
public class WorldSendUnitItem : DynamicControl
{
  /// <summary>
  /// Set once in the constructor; when false, IconClick and the press handlers do nothing.
  /// </summary>
  private readonly bool _isClickable;
  
  private bool _isUpdateByButtons;
  private bool _isUpdateBySlider;
  private bool _isUpdateByInput;
  
  /// <summary>
  /// Capacity bonus in percent, set by UpdateBonuses: 25 makes each unit count as 1.25 times its
  /// base capacity in UpdateCount.
  /// </summary>
  protected double _capacityBonus;
  protected double _withoutCompetiotinCapacityBonus;
  protected long _maxMarchUnits;
  /// <summary>
  /// Selected count as of the end of the last UpdateCount; the baseline for the next difference.
  /// </summary>
  protected long _prevSelectedUnits;

  /// <summary>
  /// Handle of the coroutine started on PanelManager.Instance, kept so it can be stopped on that
  /// same object.
  /// </summary>
  private IEnumerator _keyboardVisibleCoroutine;

  private readonly Property<string> _privateNameProperty = new Property<string>();
  private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
  private readonly Property<string> _privateUnitTypeTextProperty = new Property<string>();
  private readonly Property<bool> _privateIconClickEffectEnableProperty = new Property<bool>();
  /// <summary>
  /// Slider holder that views bind to; the Slider property reads and writes its Value, which stays
  /// null until UpdateSlider assigns it.
  /// </summary>
  public readonly VariableContext<ISliderContext> SliderEzVariableContext = new VariableContext<ISliderContext>(null);
  private readonly Property<string> _privateTierIconProperty = new Property<string>();

  /// <summary>
  /// Wird aufgerufen, wenn die Anzahl der Einheiten geändert wurde
  /// </summary>
  public event Parameter3Handler<UnitId, long, long> Changed;

  /// <summary>
  /// Konstruktor
  /// </summary>
  public WorldSendUnitItem(Data.UnitData unit, bool isClickable = false, bool isHeroSelected = false)
    : base("World/SendUnitItem")
  {
    Unit = unit;
    _isClickable = isClickable;
    IsHeroSelected = isHeroSelected;
  }

  /// <summary>
  /// Diese Einheit ist ausgewählt
  /// </summary>
  public Data.UnitData Unit { get; private set; }

  /// <summary>
  /// Basiswerte dieser Einheit
  /// </summary>
  public DictionaryInfo.Unit UnitInfo { get; private set; }

  /// <summary>
  /// Anzahl der ausgewählten Einheiten
  /// </summary>
  public long SelectedCount
  {
    // Reads straight from the slider, so it is only valid after UpdateSlider has run.
    get { return Slider.SelectedCount; }
  }

  /// <summary>
  /// Alle kapazitäten der Einheiten
  /// </summary>
  public long SelectedCapacity { get; private set; }

  /// <summary>
  /// Alle kapazitäten der Einheiten ohne Bonuse
  /// </summary>
  public long SelectedCapacityWithoutCompetitionBonuse { get; private set; }

  /// <summary>
  /// Der Hero ist ausgewählt
  /// </summary>
  public bool IsHeroSelected { get; set; }
  
  public Property<string> NameProperty
  {
    get { return _privateNameProperty; }
  }
  
  public string Name
  {
    get { return NameProperty.GetValue(); }
    set { NameProperty.SetValue(value); }
  }

  public Property<Texture2D> ImageProperty
  {
    get { return _privateImageProperty; }
  }
  
  public Texture2D Image
  {
    get { return ImageProperty.GetValue(); }
    set { ImageProperty.SetValue(value); }
  }

  public Property<string> UnitTypeTextProperty
  {
    get { return _privateUnitTypeTextProperty; }
  }
  
  public string UnitTypeText
  {
    get { return UnitTypeTextProperty.GetValue(); }
    set { UnitTypeTextProperty.SetValue(value); }
  }

  public Property<bool> IconClickEffectEnableProperty
  {
    get { return _privateIconClickEffectEnableProperty; }
  }
  
  public bool IconClickEffectEnable
  {
    get { return IconClickEffectEnableProperty.GetValue(); }
    set { IconClickEffectEnableProperty.SetValue(value); }
  }
  
  public ISliderContext Slider
  {
    get { return SliderEzVariableContext.Value; }
    set { SliderEzVariableContext.Value = value; }
  }

  public Property<string> TierIconProperty
  {
    get { return _privateTierIconProperty; }
  }
  
  public string TierIcon
  {
    get { return TierIconProperty.GetValue(); }
    set { TierIconProperty.SetValue(value); }
  }


  #region Action event handler

  /// <summary>
  /// Die Einheit wird im detailierten Bereich angezeigt
  /// </summary>
  public void IconClick()
  {
    if (!_isClickable)
      return;

    PanelManager.OpenUnitDetails(CoreBase.Game.User.CurrentCityId, Unit.Id, true, true, false, false, -1, 0);
	}
  
  /// <summary>
  /// Marker ist im Bild aktiv
  /// </summary>
  public void IconOnPressStart()
  {
    if (_isClickable)
      IconClickEffectEnable = true;
  }

  /// <summary>
  /// Marker deaktivieren
  /// </summary>
  public void IconOnPressEnd()
  {
    if (_isClickable)
      IconClickEffectEnable = false;
  }
  #endregion

  public event ParameterHandler<bool> ThumbPressChanged;


  #region API

  /// <summary>
  /// Alle Einheiten werden ausgewählt
  /// </summary>
  public void ChooseAll()
  {
    // These three calls only drive the slider; UpdateCount was handed to it as the callback in
    // UpdateSlider.
    Slider.SetMaxSliderValue();
  }

  /// <summary>
  /// Keine Einheite werden ausgewählt
  /// </summary>
  public void UnselectAll()
  {
    Slider.ClearSelected();
  }

  /// <summary>
  /// Mehrere Einheite werden ausgewählt
  /// </summary>
  public void SelectUnits(long count)
  {
    Slider.SetSelectedCount(count);
  }
  #endregion

  /// <summary>
  /// Bereinigt die Anzeige aller verwendeten Daten
  /// </summary>
  public override void Clean()
  {
    base.Clean();

    // All subscribers are removed, so this item reports no further changes to them.
    Changed = null;
    Slider.Dispose();

    // Stopped on PanelManager.Instance because it was started there, not on this control.
    if (_keyboardVisibleCoroutine != null)
      PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);
    _keyboardVisibleCoroutine = null;

    KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibleChangedHandler;
  }

  /// <summary>
  /// Erstellt die Controls
  /// </summary>
  protected override void CreateControls()
  {
    base.CreateControls();

    // Unknown unit id: the method stops here, leaving UnitInfo null, the slider unset and no
    // keyboard subscription.
    if (CoreBase.Game.Dictionary.Units.ContainsKey(Unit.Id) == false)
      return;

    UnitInfo = CoreBase.Game.Dictionary.Units[Unit.Id];

    // Name der Einheit wird angezeigt
    Name = UnitInfo.Name;

    // Typ der Einheit auswählen
    UnitTypeText = (string) Language.Units_Dialog.UnitTypes[(int) UnitInfo.Type];

    // Bild der Einheit laden
    SetUnitImage(UnitInfo);

    // The slider must exist first because UpdateCount reads its SelectedCount; UpdateCount then
    // runs once from the zero baseline to set the initial capacities.
    UpdateSlider();
    UpdateCount();
    TierIcon = FormatTierIcon();

    KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibleChangedHandler;
  }

  protected virtual string FormatTierIcon()
  {
    // A tier whose integer value is 3 gives "tier_3".
    return string.Format("tier_{0}", (int) UnitInfo.Tier);
  }

  /// <summary>
  /// Slider erstellen und initialisieren
  /// </summary>
  protected virtual void UpdateSlider(int selectedUnits = 0)
  {
    // An existing slider is kept and re-initialised; a new SliderContext is made only when none is
    // set.
    Slider = Slider ?? new SliderContext();
    // The slider gets the unit's own Count, this item, UpdateCount as its callback and a caption
    // format built from the "you have" text with a {0} slot.
    Slider.Init(selectedUnits, Unit.Count, 0, this, UpdateCount, Language.BuildingInfo.YouHave + " {0}");
  }

  /// <summary>
  /// Empty hook that UpdateBonuses calls after storing the new bonuses and march limit.
  /// </summary>
  protected virtual void UpdateSliderLimit()
  {
  }

  protected virtual void SetUnitImage(DictionaryInfo.Unit unit)
  {
    SetImage(ImageProperty, DataHelper.GetUnitIcon(unit, 0));
  }

  #region UI

  /// <summary>
  /// Übernimmt die Kapazitätsboni und die maximale Anzahl der Einheiten im Marsch
  /// </summary>
  public void UpdateBonuses(double capacityBonus, double withoutCompetiotinCapacityBonus, long maxMarchUnits)
  {
    _capacityBonus = capacityBonus;
    _withoutCompetiotinCapacityBonus = withoutCompetiotinCapacityBonus;
    _maxMarchUnits = maxMarchUnits;

    UpdateSliderLimit();
  }

  public virtual void UpdateCount()
  {
    // Difference since the last call; it is negative when the selection is lowered.
    var difference = Slider.SelectedCount - _prevSelectedUnits;
    // Example: previous 5, now 8, capacity 10, bonus 20 gives difference 3, capacity delta
    // round(3*10*1.2) = 36 and SelectedCapacity round(8*10*1.2) = 96. Math.Round rounds halves to
    // even, so 2.5 becomes 2.
    long differenceWithCapacityBonus = (long) Math.Round(difference*UnitInfo.Capacity*(1 + _capacityBonus/100));
    SelectedCapacity = (long) Math.Round(Slider.SelectedCount*UnitInfo.Capacity*(1 + _capacityBonus/100));
    SelectedCapacityWithoutCompetitionBonuse =
      (long) Math.Round(Slider.SelectedCount*UnitInfo.Capacity*(1 + _withoutCompetiotinCapacityBonus/100));

    if (Changed != null)
    {
      // Subscribers get the unit id, the raw count difference and the bonus-adjusted capacity
      // difference.
      Changed(Unit.Id, difference, differenceWithCapacityBonus);
    }

    _isUpdateByButtons = false;
    _isUpdateByInput = false;
    _isUpdateBySlider = false;
    // The baseline moves only after Changed is raised, so each call reports just the change since
    // the previous one.
    _prevSelectedUnits = Slider.SelectedCount;
  }

  public void StopKeyboardVisibleCoroutine()
  {
    if (_keyboardVisibleCoroutine != null)
      PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);

    _keyboardVisibleCoroutine = null;
  }

  private void KeyboardVisibleChangedHandler(bool v)
  {
    if (!Instance || !Instance.activeInHierarchy)
      return;

    UIInputEx input = Instance.GetComponentInChildren<UIInputEx>();
    if (!input)
    {
      CoreBase.LogWarning("Failed to fint UIInputEx");
      return;
    }

    // Reacts only when this row's input field holds the selection; changes while other inputs are
    // focused are ignored.
    if (UIInputBase.selection != input)
      return;

    var listBox = this.FindParent<ListBox>();
    if (listBox == null)
    {
      CoreBase.LogWarning("Failed to find parent ListBox");
      return;
    }

    // While the keyboard is shown, the list may scroll beyond its usual positions.
    listBox.AllowAnyScrollPosition = v;

    // Any running coroutine is stopped first, so at most one runs; when the keyboard hides, none
    // is restarted.
    StopKeyboardVisibleCoroutine();
    if (!v)
      return;

    PanelManager.Instance.StartCoroutine(
      _keyboardVisibleCoroutine = Helper.KeyboardShowCoroutine(listBox, input.transform));
  }

  #endregion
}
