/*
 * Fills a report block with the battle party's alliance: its crest textures, "[tag] name" and the
 * user's power. When the party has no alliance (Id 0), it shows an information text instead.
 * ShowAllianceInfo requests full alliance data from the server, and when the reply event arrives
 * it opens the enemy alliance panel. Both the handler and Clean detach the event handler.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ReportMailAlliance : ReportMailUser
{
	readonly Property<bool> _privateHideCoordinatesProperty = new Property<Boolean>();
	public Property<bool> HideCoordinatesProperty { get { return _privateHideCoordinatesProperty; } }
	public bool HideCoordinates { get {return HideCoordinatesProperty.GetValue();} set {HideCoordinatesProperty.SetValue(value);} }
	
	readonly Property<bool> _privateIsAllianceProperty = new Property<Boolean>();
	public Property<bool> IsAllianceProperty { get { return _privateIsAllianceProperty; } }
	public bool IsAlliance { get {return IsAllianceProperty.GetValue();} set {IsAllianceProperty.SetValue(value);} }

	readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();
	public Property<Texture2D> FormTextureProperty { get { return _privateFormTextureProperty; } }
	public Texture2D FormTexture { get {return FormTextureProperty.GetValue();} set {FormTextureProperty.SetValue(value);} }
	
	readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
	public Property<Texture2D> IconTextureProperty { get { return _privateIconTextureProperty; } }
	public Texture2D IconTexture { get {return IconTextureProperty.GetValue();} set {IconTextureProperty.SetValue(value);} }

	public ReportMailAlliance(bool attacker, string prefabName = "User")
	        : base(attacker, prefabName)
	{
		
	}

	public void ShowAllianceInfo()
	{
		if (Party.User.Alliance.Id == 0)
		{
			return;
		}

		// Removing before adding keeps a single subscription even if info is requested several
		// times before a reply.
		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
		CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
		CoreBase.Game.AllianceManager.GetAllianceInfo(Party.User.Alliance.Id);
	}

	void EnemyAllianceInfoHandler(AllianceData alliance)
	{
		// Detaching first makes the handler run once per request, so later AllianceInfo events
		// open no further panels.
		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;

		PanelData data = new PanelData();
		data.Set("allianceId", alliance.Id);
		data.Set("alliance", alliance);
		PanelManager.Instance.OpenPanel(typeof (EnemyAlliancePanel), data);
		SoundManager.Instance.PlaySoundByName("alliance");
	}

	public override void Clean()
	{
		base.Clean();
		// Detaches the handler so a pending reply cannot open a panel after the block is cleaned.
		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		InitCrest(Party.User.Alliance.Gerb);
		HideCoordinates = true;
		IsAlliance = true;

		// InfoExists is true exactly when the party has no alliance, the same case that fills
		// InfoText below.
		InfoExists = Party.User.Alliance.Id == 0;
		if (Party.User.Alliance.Id != 0)
		{
			Nickname = "[" + Party.User.Alliance.Tag + "] " + Party.User.Alliance.Name;
			PowerLabel = Language.Stronghold_Dialog.Power;
			Power = Helper.FormatNumberWithSeparator(Party.User.PowerTotal);
			SetPower(Party.ReceivePower);
			return;
		}

		Nickname = string.Empty;
		PowerLabel = string.Empty;
		Power = string.Empty;
		// Shows one message when UserInfoUnavailable is set, and a no-defenders message otherwise.
		InfoText = UserInfoUnavailable ? Language.EmperorKingdom.InformationAboutJarleUnavailable_Report : Language.ReportsMoreDetailed_Dialogs.NoDefenders;
	}

	void InitCrest(string crest)
	{
		DataHelper.InitAllianceCrest(crest, IconTextureProperty, FormTextureProperty, SetImage);
	}
}
