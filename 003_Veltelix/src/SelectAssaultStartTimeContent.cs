/*
 * Panel content for choosing the delay before a joint assault. It builds one AssaultStartTimeItem
 * tile per entry in the dictionary's AssaultTimers, marks the selected key active, and on confirm
 * stores the choice as "startTime" and opens the send-assault panel if the current city has units.
 * The selection is also kept under "tabIndex" in the shared Data, so reopening the content
 * restores it.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using UnityEngine;

internal class SelectAssaultStartTimeContent : DynamicControl
{
  private readonly EZData.Property<string> _privatedescriptionProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateCancelTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateStartTextProperty = new EZData.Property<string>();
  private List<AssaultStartTimeItem> _tiles;
  private int _currentTimeIndex;

  public SelectAssaultStartTimeContent()
    : base("Assault/SelectAssaultStartTimeDialog")
  {
  }

  public EZData.Property<string> descriptionProperty
  {
    get
    {
      return this._privatedescriptionProperty;
    }
  }

  public string description
  {
    get
    {
      return this.descriptionProperty.GetValue();
    }
    set
    {
      this.descriptionProperty.SetValue(value);
    }
  }

  public EZData.Property<string> CancelTextProperty
  {
    get
    {
      return this._privateCancelTextProperty;
    }
  }

  public string CancelText
  {
    get
    {
      return this.CancelTextProperty.GetValue();
    }
    set
    {
      this.CancelTextProperty.SetValue(value);
    }
  }

  public EZData.Property<string> StartTextProperty
  {
    get
    {
      return this._privateStartTextProperty;
    }
  }

  public string StartText
  {
    get
    {
      return this.StartTextProperty.GetValue();
    }
    set
    {
      this.StartTextProperty.SetValue(value);
    }
  }

  /// <summary>
  /// Points the content container at the child named TilesContainer.
  /// </summary>
  public override Transform ContentTransform
  {
    get
    {
      return this.Find("TilesContainer");
    }
  }

  public void AssaultClick()
  {
    // The choice is stored before the unit check, so it stays in Data even when the alert is
    // shown.
    this.Data.Set("startTime", this._currentTimeIndex);
    // Without available units for an assault-creator march in the current city, an alert is shown
    // whose close action goes back one panel.
    if (!DataHelper.HasUnits(MarchType.AssaultCreator, CoreBase.Game.User.CurrentCityId))
    {
      PanelManager.OpenAlertDialog(Language.Common.Capture, Language.Message.NoAvailableForces, () => PanelManager.Back(), Language.Common.Close, null, null, false);
    }
    else
    {
      SoundManager.Instance.PlaySoundByName("storming_begin", false, string.Empty, null);
      PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldSendAssaultPanel>(), this.Data, -1f);
    }
  }

  public void CancelClick()
  {
    PanelManager.Back();
    SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    SoundManager.Instance.PlaySoundByName("storming_start", string.Empty, null);
    this.description = Language.Locations_Dialog.ChooseTimeTillBeginningOfJointOnslaughtOfTargetWithinAllForcesUnitedUnderYourBanners;
    this.StartText = Language.Common.Select;
    this.CancelText = Language.Common.Cancel;
    // The saved value or the default of 1 is an AssaultTimers key, not a list position.
    this._currentTimeIndex = this.Data.Contain("tabIndex") ? this.Data.Get<int>("tabIndex") : 1;
    this._tiles = new List<AssaultStartTimeItem>();
    using (Dictionary<int, int>.Enumerator enumerator = CoreBase.Game.Dictionary.AssaultTimers.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        KeyValuePair<int, int> current = enumerator.Current;
        // Each tile gets its key and whether it starts selected; if no key equals the current
        // index, no tile starts active.
        AssaultStartTimeItem control = IoCSetup.Resolve<AssaultStartTimeItem>(new object[2]{ current.Key, current.Key == this._currentTimeIndex });
        control.OnClickEvent += new AssaultStartTimeItem.OnClick(this.OnItemClickHandler);
        this.AddChild<AssaultStartTimeItem>(control, -1);
        this._tiles.Add(control);
      }
    }
  }

  private void OnItemClickHandler(int timeindex)
  {
    // Dictionary keys are unique, so only the clicked tile ends up active.
    foreach (AssaultStartTimeItem tile in this._tiles)
      tile.SetIsActive(tile.TimeIndex == timeindex);
    this._currentTimeIndex = timeindex;
    // Saved so that AssaultClick and a later reopening see the new choice.
    this.Data.Set("tabIndex", this._currentTimeIndex);
  }
}
