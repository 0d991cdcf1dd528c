/*
 * Shows one assault party member in a bindable panel, either as a troop stack (unit name, survived
 * count, unit icon, tier icon) or as a hero-like entry from a HumanDataProvider (name, level,
 * icon, quality badge). The constructor stores its inputs and picks the prefab: when no provider
 * is given, "Tier" is appended to the prefab name. Each displayed value is an EZData.Property with
 * a typed wrapper, and CreateControls fills them according to the panel type once the base control
 * exists. The phantom state is set apart from that, through UpdateHeroFantomState, and the
 * FantomState setter keeps the older boolean IsFantom property in step with it.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Counselor;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class AssaultPartyUnitInfo : DynamicControl
{
  private readonly EZData.Property<string> _privateTroopsNameProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateTroopsCountProperty = new EZData.Property<string>();
  private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
  [Obsolete("Надо будет удалить когда все проекты перейдут на вывод по стейту")]
  private readonly EZData.Property<bool> _privateIsFantomProperty = new EZData.Property<bool>();
  /// <summary>
  /// The phantom state is stored as an int for binding; the initial 0 casts back to
  /// FantomStateType.Invisible.
  /// </summary>
  private readonly EZData.Property<int> _privateFantomStateProperty = new EZData.Property<int>(0);
  private readonly EZData.Property<int> _privateIconWidthProperty = new EZData.Property<int>();
  private readonly EZData.Property<string> _privateTierIconProperty = new EZData.Property<string>();
  private readonly EZData.Property<bool> _privateHasQualityProperty = new EZData.Property<bool>();
  private readonly EZData.Property<string> _privateQualityTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateQualityColorProperty = new EZData.Property<string>();
  protected Data.BattleUnitData _unitData;
  protected HumanDataProvider _humanProvider;
  protected AssaultPartyUnitInfo.PanelType _type;
  /// <summary>
  /// Passed to DataHelper and to the provider when looking up unit names and icons.
  /// </summary>
  protected int _fractionId;

  /// <summary>
  /// With the default arguments and no provider, the base prefab becomes
  /// "Assault/AssaultMemberInfoTroopsTier". IconWidth is 56 for a Warrior panel and 50 for a Hero
  /// panel with a provider; a Hero panel without a provider leaves it at the property's initial
  /// value.
  /// </summary>
  public AssaultPartyUnitInfo(
    Data.BattleUnitData unitData = null,
    AssaultPartyUnitInfo.PanelType type = PanelType.Warrior,
    HumanDataProvider provider = null,
    string prefabName = "Assault/AssaultMemberInfoTroops")
    : base(provider != null ? prefabName : string.Format("{0}Tier", prefabName))
  {
    this._unitData = unitData;
    this._humanProvider = provider;
    this._type = type;
    if (this._type == PanelType.Warrior)
      this.IconWidth = 56;
    else if (this._humanProvider != null)
      this.IconWidth = 50;
  }

  public EZData.Property<string> TroopsNameProperty
  {
    get
    {
      return this._privateTroopsNameProperty;
    }
  }

  public string TroopsName
  {
    get
    {
      return this.TroopsNameProperty.GetValue();
    }
    set
    {
      this.TroopsNameProperty.SetValue(value);
    }
  }

  public EZData.Property<string> TroopsCountProperty
  {
    get
    {
      return this._privateTroopsCountProperty;
    }
  }

  public string TroopsCount
  {
    get
    {
      return this.TroopsCountProperty.GetValue();
    }
    set
    {
      this.TroopsCountProperty.SetValue(value);
    }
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

  public EZData.Property<bool> IsFantomProperty
  {
    get
    {
      return this._privateIsFantomProperty;
    }
  }

  public EZData.Property<int> FantomStateProperty
  {
    get
    {
      return this._privateFantomStateProperty;
    }
  }

  public AssaultPartyUnitInfo.FantomStateType FantomState
  {
    get
    {
      return (AssaultPartyUnitInfo.FantomStateType) this.FantomStateProperty.GetValue();
    }
    set
    {
      // Both properties are written so bindings to either one update: IsFantom becomes true only
      // for the Fantom state and false for Invisible and Self.
      this.FantomStateProperty.SetValue((int) value);
      this.IsFantomProperty.SetValue(value == AssaultPartyUnitInfo.FantomStateType.Fantom);
    }
  }

  public EZData.Property<int> IconWidthProperty
  {
    get
    {
      return this._privateIconWidthProperty;
    }
  }

  public int IconWidth
  {
    get
    {
      return this.IconWidthProperty.GetValue();
    }
    set
    {
      this.IconWidthProperty.SetValue(value);
    }
  }

  public EZData.Property<string> TierIconProperty
  {
    get
    {
      return this._privateTierIconProperty;
    }
  }

  public string TierIcon
  {
    get
    {
      return this.TierIconProperty.GetValue();
    }
    set
    {
      this.TierIconProperty.SetValue(value);
    }
  }

  public EZData.Property<bool> HasQualityProperty
  {
    get
    {
      return this._privateHasQualityProperty;
    }
  }

  public bool HasQuality
  {
    get
    {
      return this.HasQualityProperty.GetValue();
    }
    set
    {
      this.HasQualityProperty.SetValue(value);
    }
  }

  public EZData.Property<string> QualityTextProperty
  {
    get
    {
      return this._privateQualityTextProperty;
    }
  }

  public string QualityText
  {
    get
    {
      return this.QualityTextProperty.GetValue();
    }
    set
    {
      this.QualityTextProperty.SetValue(value);
    }
  }

  public EZData.Property<string> QualityColorProperty
  {
    get
    {
      return this._privateQualityColorProperty;
    }
  }

  public string QualityColor
  {
    get
    {
      return this.QualityColorProperty.GetValue();
    }
    set
    {
      this.QualityColorProperty.SetValue(value);
    }
  }

  /// <summary>
  /// The state is reset to Invisible first so an earlier value never lingers. Only the current user
  /// with a HeroDataProviderBase provider can get another state. A non-zero FantomId takes
  /// precedence and gives Fantom; otherwise the GuildOwner boost gives Self.
  /// </summary>
  public void UpdateHeroFantomState(bool isCurrentUser)
  {
    this.FantomState = FantomStateType.Invisible;
    if (!isCurrentUser || !(this._humanProvider is HeroDataProviderBase))
      return;
    if (this._humanProvider.FantomId != 0)
      this.FantomState = FantomStateType.Fantom;
    else if (CoreBase.Game.User.Boosts.ContainsKey(BoostType.GuildOwner))
      this.FantomState = FantomStateType.Self;
  }

  protected virtual string FormatTroopsCount()
  {
    // Survived is formatted with "," as the separator and prefixed with "x". Subclasses may
    // override this to show a different count.
    return "x" + Helper.FormatNumberWithSeparator((double) this._unitData.Survived, ",", false);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    // The Warrior branch dereferences _unitData and its Unit, so a Warrior panel must be built
    // with unit data.
    if (this._type == PanelType.Warrior)
    {
      this.TroopsName = DataHelper.GetUnitName(this._unitData.Unit, this._fractionId);
      this.TroopsCount = this.FormatTroopsCount();
      this.SetImage(this.ImageProperty, DataHelper.GetUnitIcon(this._unitData, this._fractionId), false);
      this.TierIcon = this.FormatTierIcon();
    }
    else
    {
      // A Hero panel without a provider returns here with every bound value left unset.
      if (this._humanProvider == null)
        return;
      this.TroopsName = this.GetHeroName();
      this.TroopsCount = Language.ReportsMoreDetailed_Dialogs.Level + " " + this._humanProvider.Level;
      this.SetImage(this.ImageProperty, this._humanProvider.GetIcon(this._fractionId), false);
      // The quality badge is hidden only for COMMON quality.
      this.HasQuality = this._humanProvider.Quality != CounselorQuality.COMMON;
      this.QualityColor = DataHelper.GetCounselorQualityColor(this._humanProvider.Quality);
      // The quality enum value indexes the localized quality list, so that list must follow the
      // enum's order.
      this.QualityText = (string) Language.Advisor.AdvisorQuality[(int) this._humanProvider.Quality];
    }
  }

  protected virtual string FormatTierIcon()
  {
    // For example, a unit of tier 3 gives "tier_3".
    return string.Format("tier_{0}", (int)this._unitData.Unit.Tier);
  }

  protected virtual string GetHeroName()
  {
    return this._humanProvider.Name;
  }

  public enum PanelType
  {
    Warrior,
    Hero,
  }

  public enum FantomStateType
  {
    Invisible,
    Fantom,
    Self,
  }
}
