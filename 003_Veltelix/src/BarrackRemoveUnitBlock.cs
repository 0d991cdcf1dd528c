/*
 * Confirms and carries out the dismissal of a chosen number of one unit type from the current
 * city. CreateControls sets the texts, builds the slider from the city's count of the unit stored
 * in Data under "unitId", and subscribes to keyboard visibility changes; Clean undoes this.
 * ImproveClick only opens a confirmation dialog, and the removal is sent when that dialog calls
 * YesClick. UnitsUpdated keeps the block's visibility and the slider's range in step with the
 * city's unit count.
 */
using System;
using System.Collections;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class BarrackRemoveUnitBlock : ImproveBlock
{
 /// <summary>
 /// Each bindable value pairs a readonly EZData property, which is exposed for binding, with a
 /// plain accessor that reads and writes through it.
 /// </summary>
 private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

 public Property<string> CaptionProperty
 {
  get
  {
   return _privateCaptionProperty;
  }
 }

 public string Caption
 {
  get
  {
   return CaptionProperty.GetValue();
  }
  set
  {
   CaptionProperty.SetValue(value);
  }
 }

 private readonly EZData.Property<bool> _privateBlockVisibleProperty = new EZData.Property<bool>();

 public Property<bool> BlockVisibleProperty
 {
  get
  {
   return _privateBlockVisibleProperty;
  }
 }

 public bool BlockVisible
 {
  get
  {
   return BlockVisibleProperty.GetValue();
  }
  set
  {
   BlockVisibleProperty.SetValue(value);
  }
 }

 private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();

 public Property<string> DescriptionTextProperty
 {
  get
  {
   return _privateDescriptionTextProperty;
  }
 }

 public string DescriptionText
 {
  get
  {
   return DescriptionTextProperty.GetValue();
  }
  set
  {
   DescriptionTextProperty.SetValue(value);
  }
 }

 /// <summary>
 /// Starts null. UpdateSlider creates the context on first use, so Slider stays null until
 /// CreateControls has run.
 /// </summary>
 public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);

 public SliderContext Slider
 {
  get
  {
   return SliderEzVariableContext.Value;
  }
  set
  {
   SliderEzVariableContext.Value = value;
  }
 }

 /// <summary>
 /// Scroll coroutine started while the keyboard is shown. It is kept so that a later keyboard event
 /// or Clean can stop it.
 /// </summary>
 private IEnumerator _keyboardVisibleCoroutine;

 public BarrackRemoveUnitBlock() : base("BuildingsPanel/Barrack/Unit/BarrackRemoveUnitBlock")
 {
 }

 /// <summary>
 /// Nothing is removed here. The dialog receives the unit, the clamped count at this moment and
 /// YesClick as its "yesClick" action.
 /// </summary>
 public override void ImproveClick()
 {
  SoundManager.Instance.PlaySoundByName("remove_soldiers_alert", string.Empty, null);
  var panelData = new PanelData();
  panelData.Set("unitId", Data.Get<UnitId>("unitId"));
  panelData.Set("count", Slider.SelectedCountClamped);
  var action = new Action(YesClick);
  panelData.Set("yesClick", action);
  PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BarrackRemoveDialog>(), panelData, -1f);
 }

 private void YesClick()
 {
  SoundManager.Instance.PlaySoundByName("units_disbanded", false, string.Empty, null);
  CoreBase.Server.Unit.Remove(CoreBase.Game.User.CurrentCityId, Data.Get<UnitId>("unitId"), Slider.SelectedCountClamped);
  // The slider is rebuilt with the removed count subtracted from the city's local count and with
  // the selection reset to 0. For example, 50 in the city with 20 removed gives a maximum of 30.
  var selectedCountClamped = Slider.SelectedCountClamped;
  UpdateSlider(0L, selectedCountClamped);
  PanelManager.Back();
 }

 public override void Clean()
 {
  base.Clean();
  if (_keyboardVisibleCoroutine != null)
  {
   PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);
  }
  _keyboardVisibleCoroutine = null;
  Slider.Dispose();
  KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibleChangedHandler;
 }

 protected override void CreateControls()
 {
  base.CreateControls();
  Caption = Language.Units_Dialog.DismissTroop;
  Caption = Language.Message.Attention;
  ImproveButtonText = Language.Common.Dismiss;
  DescriptionText = Language.Units_Dialog.YouCanDismissTroopsOfYourForcesLocatedInCityToReduceCostOfFoodSpentOnUpkeepOfYourArmy;
  UpdateSlider();
  KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibleChangedHandler;
 }

 /// <summary>
 /// The maximum is the city's count of the unit minus removedCount, or 0 if the city has no entry
 /// for it. UnitsUpdated is passed as the slider's change callback.
 /// </summary>
 private void UpdateSlider(long selectedUnits = 0L, long removedCount = 0L)
 {
  Slider = Slider ?? new SliderContext();
  var unitId = Data.Get<UnitId>("unitId");
  if (unitId == UnitId.None)
  {
   return;
  }
  var unit = CoreBase.Game.Dictionary.Units[unitId];
  var num = CoreBase.Game.User.CurrentCity.Units.TryGetValue(unit.Id, out var unitData) ? unitData.Count - removedCount : 0L;
  Slider.Init(selectedUnits, num, 1L, this, UnitsUpdated, "{0}");
 }

 private void KeyboardVisibleChangedHandler(bool v)
 {
  // Acts only when the block's object is active and its own input field holds the current
  // selection.
  if (!(Instance && Instance.activeInHierarchy))
  {
   return;
  }
  var inputEx = Instance.GetComponentInChildren<UIInputEx>();
  if (!inputEx)
  {
   CoreBase.LogWarning("Failed to fint UIInputEx");
   return;
  }
  if (UIInputBase.selection != inputEx)
  {
   return;
  }
  var listBox = this.FindParent<ListBox>();
  if (listBox == null)
  {
   CoreBase.LogWarning("Failed to find parent ListBox");
   return;
  }
  // The list may scroll to any position only while the keyboard is up. Any earlier scroll
  // coroutine is stopped in both cases, and a new one starts only on show, using the negated
  // offset (-64 here).
  listBox.AllowAnyScrollPosition = v;
  if (_keyboardVisibleCoroutine != null)
  {
   PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);
  }
  _keyboardVisibleCoroutine = null;
  if (!v)
  {
   return;
  }
  PanelManager.Instance.StartCoroutine(_keyboardVisibleCoroutine = Helper.KeyboardShowCoroutine(listBox, inputEx.transform, -GetKeyboardOffset()));
 }

 protected virtual int GetKeyboardOffset()
 {
  return 64;
 }

 protected override void UpdateControls()
 {
  base.UpdateControls();
  UnitsUpdated();
 }

 /// <summary>
 /// Hides the block when the city has no entry for the unit. When the count reaches 0, it goes back
 /// one panel instead of showing an empty slider.
 /// </summary>
 protected override void UnitsUpdated()
 {
  base.UnitsUpdated();
  var unitId = Data.Get<UnitId>("unitId");
  if (unitId == UnitId.None)
  {
   return;
  }
  var unit = CoreBase.Game.Dictionary.Units[unitId];
  if (!CoreBase.Game.User.CurrentCity.Units.TryGetValue(unit.Id, out var unitData))
  {
   BlockVisible = false;
   return;
  }
  BlockVisible = unitData.Count > 0;
  if (unitData.Count == 0)
  {
   PanelManager.Back();
   return;
  }
  // When the count no longer equals the slider's maximum, the slider is rebuilt and keeps the
  // current clamped selection.
  if (Slider != null && unitData.Count != Slider.MaxNumber)
  {
   UpdateSlider(Slider.SelectedCountClamped);
  }
  if (!CoreBase.Game.User.CurrentCity.Units.ContainsKey(unit.Id))
  {
   Visible = false;
   return;
  }
  Visible = true;
 }
}
