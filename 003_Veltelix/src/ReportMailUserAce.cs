/*
 * Fills the ace panel for one side of a battle report. The block is hidden unless the party exists
 * and this side or the enemy has an ace, so the panel can appear when only the enemy has one. The
 * enemy party is taken from the mail's battle as the side opposite to _attacker and is cached.
 * When this side's ace is found in the dictionary, the panel shows its images, name, level and
 * pantheon; otherwise it shows a "no ace" message.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Pantheon;
using UnityEngine;

public class ReportMailUserAce : ReportMailBattlePartyBlock
{
  private readonly bool _victory;
  protected BattlePartyData _enemyParty;

  #region Properties

  private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();
  private readonly EZData.Property<bool> _privateExistsProperty = new EZData.Property<bool>();
  private readonly EZData.Property<int> _privatePantheonProperty = new EZData.Property<int>();
  private readonly EZData.Property<Texture2D> _privateBackProperty = new EZData.Property<Texture2D>();

  #endregion

  #region Constructor

    /// <summary>
    /// Chains to the four-argument constructor with the same "UserAce" prefab, so _victory ends up
    /// assigned twice with the same value.
    /// </summary>
    public ReportMailUserAce(bool attacker, bool victory, BattlePartyData party = null)
    : this(attacker, victory, party, "UserAce")
    {
      _victory = victory;
    }

  public ReportMailUserAce(bool attacker, bool victory, BattlePartyData party = null, string prefabName = "UserAce")
    : base(attacker, prefabName)
  {
    _victory = victory;
    _party = party;
  }

  #endregion

  #region Helpers

  protected override void CreateControls()
  {
    base.CreateControls();

    Visible = Party != null && (Party.Ace != null || (EnemyParty != null && EnemyParty.Ace != null));
    if (!Visible)
    {
      return;
    }

    Victory = _victory;

    DictionaryInfo.Ace ace;
    // An ace id missing from the dictionary is handled the same as having no ace: Exists is false
    // and the message is shown.
    if (Party.Ace != null &&
        CoreBase.Game.Dictionary.Aces.TryGetValue(Party.Ace.Id, out ace))
    {
      Exists = true;
      DataHelper.SetAceImages(ace, AvatarProperty, BackProperty, SetImage);
      Nickname = (string)Language.PantheonAes.Aes_Name[ace.Id];
      Level = Party.Ace.Level;
      Pantheon = ace.Pantheon;
    }
    else
    {
      Exists = false;
      Message = Language.PantheonAes.Report_NoAes;
    }
  }

  #endregion

  #region Controls

  public EZData.Property<int> LevelProperty
  {
    get { return _privateLevelProperty; }
  }

  public int Level
  {
    get { return LevelProperty.GetValue(); }
    set { LevelProperty.SetValue(value); }
  }
  
  public EZData.Property<bool> ExistsProperty
  {
    get { return _privateExistsProperty; }
  }

  public bool Exists
  {
    get { return ExistsProperty.GetValue(); }
    set { ExistsProperty.SetValue(value); }
  }
  
  public EZData.Property<int> PantheonProperty
  {
    get { return _privatePantheonProperty; }
  }

  /// <summary>
  /// The binding property stores the pantheon as an int, so each get and set casts between int and
  /// PantheonType.
  /// </summary>
  public PantheonType Pantheon
  {
    get { return (PantheonType)PantheonProperty.GetValue(); }
    set { PantheonProperty.SetValue((int)value); }
  }
  
  public EZData.Property<Texture2D> BackProperty
  {
    get { return _privateBackProperty; }
  }

  public Texture2D Back
  {
    get { return BackProperty.GetValue(); }
    set { BackProperty.SetValue(value); }
  }

  protected virtual BattlePartyData EnemyParty
  {
    get
    {
      // Only a non-null result is cached, so while Mail or its Battle is null the lookup runs
      // again on every access.
      if (_enemyParty == null)
      {
        var mail = Mail;
        if (mail == null || mail.Battle == null)
        {
          return null;
        }
        // An attacking block's enemy is the defender, and a defending block's enemy is the
        // attacker.
        _enemyParty = _attacker ? mail.Battle.Defender : mail.Battle.Attacker;
      }
      return _enemyParty;
    }
  }

  #endregion
}
