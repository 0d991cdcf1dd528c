/*
 * Shows the alliance of one battle party in a report. When the party's user has no alliance (Id
 * 0), a warning text is shown; otherwise the alliance label and a "[tag] name" title appear. The
 * crest is initialised in both cases. ShowAllianceInfo asks the game for the alliance's data and
 * listens on the server's AllianceInfo event. On the first reply, EnemyAllianceInfoHandler
 * detaches itself and opens EnemyAlliancePanel with that alliance, and Clean also detaches it so a
 * reply after cleanup is not handled.
 */
using EZData;
using UnityEngine;
using Data;

public class UserAllianceInfoBlock : ReportMailBattlePartyBlock
{
	public UserAllianceInfoBlock(bool attacker) : base(attacker, "UserAllianceInfoBlock")
	{
	}


	/// <summary>
	/// Each bindable value below pairs a private EZData.Property, exposed through its ...Property
	/// getter, with a plain property that reads and writes through it.
	/// </summary>
	private readonly EZData.Property<UnityEngine.Texture2D> _privateFormTextureProperty = new EZData.Property<UnityEngine.Texture2D>();

    public Property<UnityEngine.Texture2D> FormTextureProperty
    {
      get
      {
        return this._privateFormTextureProperty;
      }
    }

    public UnityEngine.Texture2D FormTexture
    {
      get
      {
        return this.FormTextureProperty.GetValue();
      }
      set
      {
        this.FormTextureProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<UnityEngine.Texture2D> _privateIconTextureProperty = new EZData.Property<UnityEngine.Texture2D>();

    public Property<UnityEngine.Texture2D> IconTextureProperty
    {
      get
      {
        return this._privateIconTextureProperty;
      }
    }

    public UnityEngine.Texture2D IconTexture
    {
      get
      {
        return this.IconTextureProperty.GetValue();
      }
      set
      {
        this.IconTextureProperty.SetValue(value);
      }
    }

    /// <summary>
    /// False when the party's user has no alliance; set in CreateControls.
    /// </summary>
    private readonly EZData.Property<bool> _privateInfoExistsProperty = new EZData.Property<bool>();

    public Property<bool> InfoExistsProperty
    {
      get
      {
        return this._privateInfoExistsProperty;
      }
    }

    public bool InfoExists
    {
      get
      {
        return this.InfoExistsProperty.GetValue();
      }
      set
      {
        this.InfoExistsProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateInfoTextProperty = new EZData.Property<string>();

    public Property<string> InfoTextProperty
    {
      get
      {
        return this._privateInfoTextProperty;
      }
    }

    public string InfoText
    {
      get
      {
        return this.InfoTextProperty.GetValue();
      }
      set
      {
        this.InfoTextProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateAllianceTextProperty = new EZData.Property<string>();

    public Property<string> AllianceTextProperty
    {
      get
      {
        return this._privateAllianceTextProperty;
      }
    }

    public string AllianceText
    {
      get
      {
        return this.AllianceTextProperty.GetValue();
      }
      set
      {
        this.AllianceTextProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateAllianceTitleProperty = new EZData.Property<string>();

    public Property<string> AllianceTitleProperty
    {
      get
      {
        return this._privateAllianceTitleProperty;
      }
    }

    public string AllianceTitle
    {
      get
      {
        return this.AllianceTitleProperty.GetValue();
      }
      set
      {
        this.AllianceTitleProperty.SetValue(value);
      }
    }

	/// <summary>
	/// Does nothing for a user without an alliance.
	/// </summary>
	public void ShowAllianceInfo()
	{
		if (Party.User.Alliance.Id == 0) return;
		// Removing before adding keeps a single subscription when this is called more than once;
		// in C#, removing a handler that is not attached has no effect.
		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
		CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
		CoreBase.Game.AllianceManager.GetAllianceInfo(Party.User.Alliance.Id);
	}

	public override void Clean()
	{
		base.Clean();
		// Detaching here stops a reply that arrives after cleanup from opening a panel for this
		// block.
		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Victory = IsWon;
		if (Party.User.Alliance.Id == 0)
		{
			InfoExists = false;
            // With no alliance, only InfoExists and InfoText are set; the alliance label and title
            // stay unset.
            InfoText = Language.Message.Warnings[41];
		}
		else
		{
			InfoExists = true;
			AllianceText = Language.Common.Alliance;
			AllianceTitle = "[" + Party.User.Alliance.Tag + "] " + Party.User.Alliance.Name;
		}


		// The crest is initialised whether or not the user has an alliance, using that alliance's
		// Gerb value.
		InitCrest(Party.User.Alliance.Gerb);
	}

	private void InitCrest(string crest)
	{
        DataHelper.InitAllianceCrest(crest, IconTextureProperty, FormTextureProperty, SetImage);
	}

	
	private void EnemyAllianceInfoHandler(AllianceData alliance)
	{
		// Detaching first makes the handler one-shot, so later AllianceInfo events do not open
		// more panels.
		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
		// The panel receives the alliance both as its Id and as the full data object.
		var data = new PanelData();
		data.Set("allianceId", alliance.Id);
		data.Set("alliance", alliance);
		PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);
		SoundManager.Instance.PlaySoundByName("alliance");
	}
}
