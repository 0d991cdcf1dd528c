/*
 * Shows who holds a wonder location: name, alliance, kingdom, coordinates, avatar and alliance
 * crest, or an info message when it is uncaptured. Everything is filled once in CreateControls
 * from the location's owning user, and an owner id above zero marks the location captured. Clicks
 * request the holder's statistics or alliance info and open the matching panel from a handler that
 * unsubscribes itself, or move the map to the holder's city. Press handlers swap the crest
 * textures' shader and toggle an avatar effect flag.
 */
using Data;
using EZData;
using UnityEngine;

public class WonderCaptureStatusControl : DynamicControl
{
	/// <summary>
	/// The crest textures and both shaders are set only in CreateControls for a captured location.
	/// While a shader is unset, the matching press handler does nothing.
	/// </summary>
	private UITexture _iconTexture;

	private UITexture _formTexture;

	private Shader _lightShader;

	private Shader _normalShader;

	private readonly EZData.Property<string> _privateInfoProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateInfoVisibleProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateKingNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateAllianceProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privatePositionXProperty = new EZData.Property<int>();

	private readonly EZData.Property<int> _privatePositionYProperty = new EZData.Property<int>();

	private readonly EZData.Property<Texture2D> _privateIconTextureProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<Texture2D> _privateFormTextureProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<bool> _privateAvatarBgEnemyProperty = new EZData.Property<bool>();

	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<bool> _privateAvatarEffectEnableProperty = new EZData.Property<bool>();

	public WonderCaptureStatusControl() : base("World/Wonder/WonderCaptureStatusBlock")
	{
	}

	public EZData.Property<string> InfoProperty
	{
		get
		{
			return this._privateInfoProperty;
		}
	}

	public string Info
	{
		get
		{
			return this.InfoProperty.GetValue();
		}
		set
		{
			this.InfoProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> InfoVisibleProperty
	{
		get
		{
			return this._privateInfoVisibleProperty;
		}
	}

	public bool InfoVisible
	{
		get
		{
			return this.InfoVisibleProperty.GetValue();
		}
		set
		{
			this.InfoVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> KingNameProperty
	{
		get
		{
			return this._privateKingNameProperty;
		}
	}

	public string KingName
	{
		get
		{
			return this.KingNameProperty.GetValue();
		}
		set
		{
			this.KingNameProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AllianceProperty
	{
		get
		{
			return this._privateAllianceProperty;
		}
	}

	public string Alliance
	{
		get
		{
			return this.AllianceProperty.GetValue();
		}
		set
		{
			this.AllianceProperty.SetValue(value);
		}
	}

	public EZData.Property<string> KingdomProperty
	{
		get
		{
			return this._privateKingdomProperty;
		}
	}

	public string Kingdom
	{
		get
		{
			return this.KingdomProperty.GetValue();
		}
		set
		{
			this.KingdomProperty.SetValue(value);
		}
	}

	public EZData.Property<int> PositionXProperty
	{
		get
		{
			return this._privatePositionXProperty;
		}
	}

	public int PositionX
	{
		get
		{
			return this.PositionXProperty.GetValue();
		}
		set
		{
			this.PositionXProperty.SetValue(value);
		}
	}

	public EZData.Property<int> PositionYProperty
	{
		get
		{
			return this._privatePositionYProperty;
		}
	}

	public int PositionY
	{
		get
		{
			return this.PositionYProperty.GetValue();
		}
		set
		{
			this.PositionYProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> IconTextureProperty
	{
		get
		{
			return this._privateIconTextureProperty;
		}
	}

	public Texture2D IconTexture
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

	public EZData.Property<Texture2D> FormTextureProperty
	{
		get
		{
			return this._privateFormTextureProperty;
		}
	}

	public Texture2D FormTexture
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

	public EZData.Property<bool> AvatarBgEnemyProperty
	{
		get
		{
			return this._privateAvatarBgEnemyProperty;
		}
	}

	public bool AvatarBgEnemy
	{
		get
		{
			return this.AvatarBgEnemyProperty.GetValue();
		}
		set
		{
			this.AvatarBgEnemyProperty.SetValue(value);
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

	public EZData.Property<bool> AvatarEffectEnableProperty
	{
		get
		{
			return this._privateAvatarEffectEnableProperty;
		}
	}

	public bool AvatarEffectEnable
	{
		get
		{
			return this.AvatarEffectEnableProperty.GetValue();
		}
		set
		{
			this.AvatarEffectEnableProperty.SetValue(value);
		}
	}

	public void InfoBtnClick()
	{
		// Subscribes before the request so the reply is not missed; StatisticReceived removes
		// itself once the reply for this user arrives.
		CoreBase.Game.EnemyManager.StatisticReceived += new ParameterHandler<UserStatistic>(this.StatisticReceived);
		CoreBase.Game.EnemyManager.RequestStatistic(this.UserInLocation.Id);
	}

	public void CityClick()
	{
		CoreBase.Game.KingdomManager.NavigateToLocation(this.UserInLocation.Location.Point, true, new Vector2());
	}

	/// <summary>
	/// Subscribes to the alliance info event before sending the request. EnemyAllianceInfoHandler
	/// removes itself on the first reply it gets. The holder must have an alliance.
	/// </summary>
	public void AllianceClick()
	{
		if (global::Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		CoreBase.Server.Alliance.AllianceInfo += new ParameterHandler<AllianceData>(this.EnemyAllianceInfoHandler);
		CoreBase.Game.AllianceManager.GetAllianceInfo(this.UserInLocation.Alliance.Id);
	}

	public void AvatarPressStart()
	{
		this.AvatarEffectEnable = true;
	}

	public void AvatarPressEnd()
	{
		this.AvatarEffectEnable = false;
	}

	/// <summary>
	/// Switches both crest textures to the light shader. ClanPressEnd restores the shader captured
	/// at creation.
	/// </summary>
	public void ClanPressStart()
	{
		if (!this._lightShader)
		{
			return;
		}
		if (this._iconTexture)
		{
			this._iconTexture.shader = this._lightShader;
		}
		if (this._formTexture)
		{
			this._formTexture.shader = this._lightShader;
		}
	}

	public void ClanPressEnd()
	{
		if (!this._normalShader)
		{
			return;
		}
		if (this._iconTexture)
		{
			this._iconTexture.shader = this._normalShader;
		}
		if (this._formTexture)
		{
			this._formTexture.shader = this._normalShader;
		}
	}

	/// <summary>
	/// Subclasses can override this to find the texture under another path in their prefab.
	/// </summary>
	protected virtual UITexture IconTexturePath
	{
		get
		{
			return base.FindAndGetComponent<UITexture>("KingLayer/Container/AllianceIcon/IconTexture");
		}
	}

	protected virtual UITexture FormTexturePath
	{
		get
		{
			return base.FindAndGetComponent<UITexture>("KingLayer/Container/AllianceIcon/FormTexture");
		}
	}

	/// <summary>
	/// The info text is always set but shown only when the location is uncaptured. A captured
	/// location needs the holder to have an alliance, which the name, crest and background lines
	/// read. The kingdom name comes from KingdomsById keyed by the point's Z, falling back to the
	/// location's own name for an unknown id. The avatar background is marked enemy when Data.User
	/// has no alliance or a different alliance id than the holder's.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		this.Info = Language.Locations_Dialog.OhJarlGodsFavorYouByRevealingPlaceOfPower;
		this.InfoVisible = !this.IsCaptured;
		if (this.IsCaptured)
		{
			this.KingName = DataHelper.GetUserName(this.UserInLocation);
			this.Alliance = string.Concat("[", this.UserInLocation.Alliance.Tag, "] ", this.UserInLocation.Alliance.Name);
			this.Kingdom = (!CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(this.UserInLocation.Location.Point.Z) ? this.UserInLocation.Location.Name : CoreBase.Game.KingdomManager.KingdomsById[this.UserInLocation.Location.Point.Z].Name);
			this.PositionX = this.UserInLocation.Location.Point.X;
			this.PositionY = this.UserInLocation.Location.Point.Y;
			this.AvatarBgEnemy = (this.Data.User.Alliance == null || this.UserInLocation.Alliance.Id != this.Data.User.Alliance.Id);
			this.LoadArms();
			this.LoadAvatar();
			this._iconTexture = this.IconTexturePath;
			this._formTexture = this.FormTexturePath;
			// Without an icon texture, the shaders stay unset and the press handlers do nothing.
			if (!this._iconTexture)
			{
				return;
			}
			this._normalShader = this._iconTexture.shader;
			// Shader.Find returns null when no loaded shader has this name, and in that case
			// ClanPressStart does nothing.
			this._lightShader = Shader.Find("Unlit/Transparent Light Colored");
		}
	}

	/// <summary>
	/// Removes the statistics handler in case InfoBtnClick subscribed and no matching reply
	/// arrived.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.EnemyManager.StatisticReceived -= new ParameterHandler<UserStatistic>(this.StatisticReceived);
	}

	private void LoadAvatar()
	{
		Helper.LoadUserAvatar(this.UserInLocation, this.ImageProperty);
	}

	private void LoadArms()
	{
		// Hands the crest data and both texture properties to InitAllianceCrest, with SetImage as
		// the loader callback.
		DataHelper.InitAllianceCrest(this.UserInLocation.Alliance.Gerb, this.IconTextureProperty, this.FormTextureProperty, new Parameter3Handler<EZData.Property, string, bool>(SetImage));
	}

	private void StatisticReceived(UserStatistic v)
	{
		// Statistics of other players, asked for elsewhere, are not this control's.
		if (v.User.Id != this.UserInLocation.Id)
		{
			return;
		}
		CoreBase.Game.EnemyManager.StatisticReceived -= new ParameterHandler<UserStatistic>(this.StatisticReceived);
		PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
	}

	/// <summary>
	/// Unsubscribes first so a reply opens a single panel. Then opens the enemy alliance panel with
	/// the reply stored under the "alliance" key and plays the alliance sound.
	/// </summary>
	private void EnemyAllianceInfoHandler(AllianceData aInfo)
	{
		CoreBase.Server.Alliance.AllianceInfo -= new ParameterHandler<AllianceData>(this.EnemyAllianceInfoHandler);
		PanelData panelDatum = new PanelData();
		panelDatum.Set("alliance", aInfo);
		PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), panelDatum, -1f);
		SoundManager.Instance.PlaySoundByName("alliance", string.Empty, null);
	}

	/// <summary>
	/// Captured means an owner exists and has an id above zero; an owner with id 0 counts as not
	/// captured.
	/// </summary>
	protected bool IsCaptured
	{
		get
		{
			return (this.UserInLocation == null ? false : this.UserInLocation.Id > 0);
		}
	}

	/// <summary>
	/// Needs Data, its WorldLocation and that location's Data to be set, and every member that
	/// reads the holder goes through this chain.
	/// </summary>
	private UserData UserInLocation
	{
		get
		{
			return this.Data.WorldLocation.Data.User;
		}
	}
}
