/*
 * A dialog block describing the player at a world-map location: avatar, name, power, alliance,
 * emperor state, dignity and relation markers. UpdateControls clears the marker flags, derives
 * them from the alliance-battle helper while a battle is active or otherwise from phantom-city Z
 * values, decides visibility and then fills the texts. DetailBtnClick subscribes to EnemyManager
 * before requesting statistics; the handler waits for the matching user's reply, unsubscribes and
 * opens the enemy player panel. Subclasses change the prefab and override the power and alliance
 * text patterns, each of which has a {0} slot for the value.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Informationsblock eines Spielers an einer Location der Weltkarte
/// </summary>
public class WorldUserInfoBlock : DialogControl
{
  /// <summary>
  /// Set when this user's statistics arrive in EnemyManager_StatisticReceived.
  /// </summary>
  private Data.UserStatistic _userStatistic;

  /// <summary>
  /// Konstruktor
  /// </summary>
  public WorldUserInfoBlock() : this(null)
  {
  }

  private readonly Property<string> _privateNameProperty = new Property<string>();
  private readonly Property<string> _privateLevelProperty = new Property<string>();
  private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
  private readonly Property<bool> _privateDignityIconVisibleProperty = new Property<bool>();
  private readonly Property<Texture2D> _privateDignityImageProperty = new Property<Texture2D>();
  private readonly Property<string> _privateDignityCaptionProperty = new Property<string>();
  private readonly Property<string> _privateDignityNameProperty = new Property<string>();
  private readonly Property<string> _privateAllianceProperty = new Property<string>();
  private readonly Property<string> _privatePowerProperty = new Property<string>();
  /// <summary>
  /// Relation marker flags; UpdateControls clears all but IsNeutral at its start, and only the
  /// battle branch writes IsNeutral.
  /// </summary>
  private readonly Property<bool> _privateMarkerIsEnabledProperty = new Property<bool>();
  private readonly Property<bool> _privateIsEnemyProperty = new Property<bool>();
  private readonly Property<bool> _privateIsAllianceProperty = new Property<bool>();
  private readonly Property<bool> _privateIsNewbieProperty = new Property<bool>();
  private readonly Property<bool> _privateIsNeutralProperty = new Property<bool>();
  private readonly Property<bool> _privateIsEmperorProperty = new Property<bool>();

  /// <summary>
  /// Constructor
  /// </summary>
  protected WorldUserInfoBlock(string prefab)
    : base(string.IsNullOrEmpty(prefab) ? "World/UserInfoBlock" : prefab)
  {
  }


  public Property<string> NameProperty
  {
    get { return _privateNameProperty; }
  }

  public string Name
  {
    get { return NameProperty.GetValue(); }
    set { NameProperty.SetValue(value); }
  }

  public Property<string> LevelProperty
  {
    get { return _privateLevelProperty; }
  }

  public string Level
  {
    get { return LevelProperty.GetValue(); }
    set { LevelProperty.SetValue(value); }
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

  public Property<bool> DignityIconVisibleProperty
  {
    get { return _privateDignityIconVisibleProperty; }
  }

  public bool DignityIconVisible
  {
    get { return DignityIconVisibleProperty.GetValue(); }
    set { DignityIconVisibleProperty.SetValue(value); }
  }

  public Property<Texture2D> DignityImageProperty
  {
    get { return _privateDignityImageProperty; }
  }

  public Texture2D DignityImage
  {
    get { return DignityImageProperty.GetValue(); }
    set { DignityImageProperty.SetValue(value); }
  }

  public Property<string> DignityCaptionProperty
  {
    get { return _privateDignityCaptionProperty; }
  }

  public string DignityCaption
  {
    get { return DignityCaptionProperty.GetValue(); }
    set { DignityCaptionProperty.SetValue(value); }
  }

  public Property<string> DignityNameProperty
  {
    get { return _privateDignityNameProperty; }
  }

  public string DignityName
  {
    get { return DignityNameProperty.GetValue(); }
    set { DignityNameProperty.SetValue(value); }
  }

  public Property<string> AllianceProperty
  {
    get { return _privateAllianceProperty; }
  }

  public string Alliance
  {
    get { return AllianceProperty.GetValue(); }
    set { AllianceProperty.SetValue(value); }
  }

  public Property<string> PowerProperty
  {
    get { return _privatePowerProperty; }
  }

  public string Power
  {
    get { return PowerProperty.GetValue(); }
    set { PowerProperty.SetValue(value); }
  }

  public Property<bool> MarkerIsEnabledProperty
  {
    get { return _privateMarkerIsEnabledProperty; }
  }

  public bool MarkerIsEnabled
  {
    get { return MarkerIsEnabledProperty.GetValue(); }
    set { MarkerIsEnabledProperty.SetValue(value); }
  }

  public Property<bool> IsEnemyProperty
  {
    get { return _privateIsEnemyProperty; }
  }

  public bool IsEnemy
  {
    get { return IsEnemyProperty.GetValue(); }
    set { IsEnemyProperty.SetValue(value); }
  }

  public Property<bool> IsAllianceProperty
  {
    get { return _privateIsAllianceProperty; }
  }

  public bool IsAlliance
  {
    get { return IsAllianceProperty.GetValue(); }
    set { IsAllianceProperty.SetValue(value); }
  }

  public Property<bool> IsNewbieProperty
  {
    get { return _privateIsNewbieProperty; }
  }

  public bool IsNewbie
  {
    get { return IsNewbieProperty.GetValue(); }
    set { IsNewbieProperty.SetValue(value); }
  }

  public Property<bool> IsNeutralProperty
  {
    get { return _privateIsNeutralProperty; }
  }

  public bool IsNeutral
  {
    get { return IsNeutralProperty.GetValue(); }
    set { IsNeutralProperty.SetValue(value); }
  }

  public Property<bool> IsEmperorProperty
  {
    get { return _privateIsEmperorProperty; }
  }

  public bool IsEmperor
  {
    get { return IsEmperorProperty.GetValue(); }
    set { IsEmperorProperty.SetValue(value); }
  }

  #region Action event handlers

  public void DetailBtnClick()
  {
    // The handler unsubscribes itself on this user's response; Clean also removes it if the block
    // closes before any answer arrives.
    CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
    // Subscribing before the request means the reply cannot be missed, however quickly it comes.
    CoreBase.Game.EnemyManager.RequestStatistic(Data.WorldLocation.Data.User.Id);
  }

  public void DignityClick()
  {
    // The dignity panel gets a Z value: the phantom city's Z when the location has a user with a
    // phantom city, otherwise the location's own Z.
    int kid;
    if (Data.WorldLocation.Data != null
        && Data.WorldLocation.Data.User != null
        && Data.WorldLocation.Data.User.CityPhantom != null)
    {
      kid = Data.WorldLocation.Data.User.CityPhantom.Point.Z;
    }
    else
    {
      kid = Data.WorldLocation.Point.Z;
    }

    PanelManager.ShowWorldWonderPanel(null, kid, true);
  }
  #endregion

  public override void Clean()
  {
    base.Clean();

    // Removing a handler that is not attached leaves a C# event unchanged, so this is harmless
    // after the handler has already unsubscribed itself.
    CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
  }


  /// <summary>
  /// UI wird aktualisiert
  /// </summary>
  protected override void UpdateControls()
  {
    base.UpdateControls();

    // Cleared before the early returns, so a block reused for another location shows no stale
    // markers.
    IsEmperor = false;
    MarkerIsEnabled = false;
    IsEnemy = false;
    IsAlliance = false;

    if (Data == null || Data.WorldLocation == null)
      return;

    Data.WorldLocationData location = Data.WorldLocation;
    if (location == null)
      return;
    if (location.Data == null)
      return;
    Data.UserData user = location.Data.User;

    // During an active alliance battle, the helper decides the relation for any user, including
    // the current player.
    if (AllianceBattleHelper.GetSuitable().IsActive() && user != null)
    {
      var state = AllianceBattleHelper.GetSuitable().GetUserState(location.Data.User);
      IsEnemy = state == AllianceBattleHelper.UserState.Enemy;
      // Alliance needs both the allied state and a location Z equal to the helper's
      // EnemyKingdomId; an allied user elsewhere gets IsAlliance false.
      IsAlliance = state == AllianceBattleHelper.UserState.Alliance
                   && location.Point.Z == AllianceBattleHelper.GetSuitable().EnemyKingdomId;
      IsNeutral = state == AllianceBattleHelper.UserState.Neutral;
      // Example: a neutral user sets IsNeutral and MarkerIsEnabled to true and leaves the other
      // two false.
      MarkerIsEnabled = IsEnemy || IsNeutral || IsAlliance;
    }
    else if (user != null && user.Id != CoreBase.Game.User.Id)
    {
      // Outside a battle, markers are set only for other users who have a phantom city; in every
      // other case the flags stay cleared.
      if (user.CityPhantom != null)
      {
        // The player's current city has no phantom: the user is marked as an enemy only when the
        // location has the same Z as that city.
        if (CoreBase.Game.User.CurrentCity.CityPhantom == null)
        {
          if (CoreBase.Game.User.CurrentCity.Point.Z == location.Point.Z)
          {
            MarkerIsEnabled = true;
            IsEnemy = true;
            IsAlliance = false;
          }
        }
        else if (CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z == user.CityPhantom.Point.Z)
        {
          // Both cities are phantoms with equal Z: the user is marked as allied instead.
          MarkerIsEnabled = true;
          IsEnemy = false;
          IsAlliance = true;
        }
      }
    }

    // Hidden when the location has no user or is the player's own resource location for
    // Data.CityId; every other case shows the block and refreshes the dignity.
    if (user == null)
      Visible = false;
    else if (CoreBase.Game.KingdomManager.IsMyResourceLocation(location, Data.CityId))
    {
      Visible = false;
    }
    else if (user.Id == CoreBase.Game.User.Id)
    {
      Visible = true;
      UpdateDignity();
    }
    else
    {
      Visible = true;
			UpdateDignity();
    }

    // A hidden block skips loading the avatar and filling the texts.
    if (!Visible)
      return;

    string subTitle = location.IsMyLocation && !DataHelper.IsResourceLocation(location)
      ? " (" + Language.Bookmarks_Dialog.ThisIsYourCity + ")"
      : string.Empty;

    // The helper loads the avatar into ImageProperty rather than assigning it here.
    Helper.LoadUserAvatar(location.Data.User, ImageProperty);

    Name = DataHelper.GetUserName(location.Data.User);
    // PowerTotal is formatted with a comma separator and inserted at {0} of the overridable
    // pattern.
    Power = string.Format(PowerStringPattern, Helper.FormatNumberWithSeparator(location.Data.User.PowerTotal, ","));
    Alliance = SetAllianceName();
    // IsEmperor is only set true here, after the reset at the start.
    IsEmperor = DataHelper.IsUserEmperor(user);
  }

  protected virtual string PowerStringPattern
  {
    // Bracketed hex codes set text colours and [-] ends each one, so the label and the value show
    // in different colours.
    get { return "[dca563]" + Language.Locations_Dialog.Power + "[-] [FFe49c]{0}[-]"; }
  }

  protected virtual string AllianceStringPattern
  {
    get { return "[dca563]" + Language.Bookmarks_Dialog.Alliance + ": [-] [FFe49c]{0}[-]"; }
  }

  protected virtual string SetAllianceName()
  {
    // An empty alliance name shows the missing text. GetLocationAlliance returns null when there
    // is no user or alliance, which also shows the missing text.
    Data.AllianceData alliance = GetLocationAlliance();
    return string.Format(AllianceStringPattern, alliance != null && alliance.Name != string.Empty
      ? alliance.Name
      : Language.Locations_Dialog.IsMissing);
  }


  /// <summary>
  /// Ehrung
  /// </summary>
  protected virtual void UpdateDignity()
  {
    DignityIconVisible = HasDignity;
    if (HasDignity)
    {
      DignityCaption = Language.Locations_Dialog.Title;
      // The title name is looked up by the DignityId's integer value and wrapped in underline
      // tags.
      DignityName = string.Format("[u]{0}[-]", Language.PlaceOfPower_Title_Dialog.Titles_Name[(int) Data.WorldLocation.Data.DignityId].Value);
      // The image comes from the dignity dictionary, keyed by the same id.
      SetImage(DignityImageProperty, CoreBase.Game.Dictionary.Dignities[Data.WorldLocation.Data.DignityId].Image);
    }
    else
    {
      // With no dignity, every dignity field is cleared so earlier values do not stay shown.
      DignityCaption = string.Empty;
      DignityName = string.Empty;
      DignityImage = null;
    }
  }

  /// <summary>
  /// Allianz des Spielers dieser Location
  /// </summary>
  protected Data.AllianceData GetLocationAlliance()
  {
    // Null when the location has no user; otherwise the user's Alliance is returned as it is.
    Data.UserData user = Data.WorldLocation.Data.User;
    return user != null ? user.Alliance : null;
  }

  /// <summary>
  /// Die Location hat einen aktiven Titel
  /// </summary>
  protected bool HasDignity
  {
    get
    {
      // Both conditions must hold, a defined id and time left above zero; a DignityLeftTime of 0
      // counts as no dignity.
      return Data.WorldLocation.Data.DignityId != DignityId.Undefined
        && Data.WorldLocation.Data.DignityLeftTime > 0;
    }
  }

  private void EnemyManager_StatisticReceived(Data.UserStatistic v)
  {
    // Statistics of other players, asked for elsewhere, are not this block's.
    if (v.User.Id != Data.WorldLocation.Data.User.Id)
      return;
    // Unsubscribes only after a match, so replies for other users leave the handler listening.
    CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
    _userStatistic = v;
    // Opens the enemy player panel on its Info tab with the received statistics.
    PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
  }
}
