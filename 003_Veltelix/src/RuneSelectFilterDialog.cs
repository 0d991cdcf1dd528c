/*
 * Edits a dictionary of integer ids to flags, read from panel Data under "set", and labels each
 * row from the "setLanguage" array indexed by its id. Item toggles and the counter's check-all
 * write straight into that same dictionary, and Apply hands it to "applyCallback" before going
 * back. CreateControls builds in a fixed order: background, counter with its spacers, items, then
 * buttons. "fitToSet" decides whether items sit directly on a flexible background or in a Scroll
 * inside a fixed-height one.
 */
using System.Collections.Generic;
using System.Linq;
using SimpleJson;

public class RuneSelectFilterDialog : CompactDialog
{
  private Dictionary<int, bool> _set;
  private JSONArray _lang;
  private DynamicControl _background;
  private RuneFilterCounter _counter;
  private DynamicControl _content;

  public RuneSelectFilterDialog()
    : base("EmptyDialogWithShading")
  {
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    _set = Data.Get<Dictionary<int, bool>>("set");
    _lang = Data.Get<JSONArray>("setLanguage");

    var caption = new DialogCaptionControl(Data.Get<string>("caption"), null, 570);
    AddCompactControl(AddChild(caption));

    var fitToSet = Data.Get<bool>("fitToSet");

    CreateBackgroundHierarchy(fitToSet);

    AddCounter();

    FillItems(fitToSet);

    AddSpacingBeforeButtons();
    AddButtons();
    AddSpacingAfterButtons();
  }

  private void AddCounter()
  {
    // Index 0 puts the counter first. The spacer before it is then inserted at 0, above the
    // counter, and the spacer after it at 2, just below the counter and ahead of any Scroll
    // already in the background.
    _counter = _background.AddChild(new RuneFilterCounter(), 0);
    _counter.ClickEvent += CounterClickHandler;
    UpdateCounter();
    AddCompactControl(_counter);
    AddSpacingBeforeCounter();
    AddSpacingAfterCounter();
  }

  protected virtual void AddSpacingBeforeCounter()
  {
    AddCompactControl(_background.AddChild(new SpacingControl(
      0, 18),
      0));
  }

  protected virtual void AddSpacingAfterCounter()
  {
    AddCompactControl(_background.AddChild(new SpacingControl(
      0, 6),
      2));
  }

  private void AddButtons()
  {
    var buttons = new RuneFilterButtons();
    buttons.ApplyEvent += ButtonsApplyHandler;
    AddCompactControl(_background.AddChild(buttons));
  }

  protected virtual void AddSpacingBeforeButtons()
  {
    AddCompactControl(_background.AddChild(new SpacingControl(
      0, 6)));
  }

  protected virtual void AddSpacingAfterButtons()
  {
    AddCompactControl(_background.AddChild(new SpacingControl(
      0, 4)));
  }

  private void CreateBackgroundHierarchy(bool fitToSet)
  {
    if (fitToSet)
    {
      _background = _content = AddChild(new DynamicControl("Common/EmptyDialogControlWithBackgroundAndBorder"));
      _background.IsFlexibleWidth = true;
    }
    else
    {
      // The fixed height is the viewport height minus the upper panel height and
      // GetHeightModifier(), which is 110 by default.
      var maxHeight = PanelManager.Instance.GameViewportHeight - PanelManager.Instance.UpPanelHeight - GetHeightModifier();
      _background = new FixedSizeDynamicContent("Common/EmptyDialogControlWithBackgroundAndBorder", new Point(570, maxHeight));
      _background = AddCompactControl(AddChild(_background));
      _content = _background.AddChild<Scroll>();
    }
  }

  protected virtual int GetHeightModifier()
  {
    return 10 + 100;
  }

  private void FillItems(bool addCompact)
  {
    foreach (var item in _set)
    {
      var filterItem = new RuneFilterItem(item.Key);
      // Each key is used as an index into the language array, so every id needs an entry there.
      filterItem.Text = (string)_lang[item.Key];
      filterItem.Checked = item.Value;
      filterItem.CheckedEvent += ItemCheckedHandler;
      _content.AddChild(filterItem);

      // Items are registered as compact controls only in the fitToSet layout.
      if (addCompact)
      {
        AddCompactControl(filterItem);
      }
    }
  }

  private void ItemCheckedHandler(int id, bool check)
  {
    _set[id] = check;
    UpdateCounter();
  }

  private void UpdateCounter()
  {
    var counter = 0;
    foreach (var item in _set)
    {
      counter += item.Value ? 1 : 0;
    }

    _counter.Counter = counter;
    // Zero is tested first, so an empty set gives State 2. For example, 3 of 5 checked gives
    // Counter 3 and State 1, and all 5 checked gives State 0.
    if (counter == 0)
    {
      _counter.State = 2;
    }
    else if (counter == _set.Count)
    {
      _counter.State = 0;
    }
    else
    {
      _counter.State = 1;
    }
  }

  private void ButtonsApplyHandler()
  {
    // The callback is optional; the dialog goes back either way.
    var callback = Data.Get<System.Action<Dictionary<int, bool>>>("applyCallback");
    if (callback != null)
    {
      callback(_set);
    }

    PanelManager.Back();
  }

  private void CounterClickHandler()
  {
    // With nothing checked, the click checks every item; otherwise it clears every item.
    var check = _counter.State == 2;

    // Keys are copied first because assigning through the indexer while enumerating the dictionary
    // itself would invalidate the enumerator.
    var keys = _set.Keys.ToArray();
    foreach (var item in keys)
    {
      _set[item] = check;
    }

    var filterItems = _content.GetChilds<RuneFilterItem>();
    for (var i = 0; i < filterItems.Count; i++)
    {
      // Setting Checked directly raises no CheckedEvent, so the counter is refreshed once below.
      filterItems[i].Checked = check;
    }

    UpdateCounter();
  }
}
