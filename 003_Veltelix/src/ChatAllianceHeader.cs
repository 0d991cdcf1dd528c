/*
 * Header control for an alliance in chat, created with the ChatPanel/AllianceHeader name passed to
 * the base control. It exposes the alliance icon, name and crest form texture as bindable
 * properties, and CreateControls fills the crest from the alliance data.
 */
using UnityEngine;
using EZData;

public class ChatAllianceHeader : DynamicControl
{
	private readonly Data.AllianceData _allianceData;
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();

	public ChatAllianceHeader(Data.AllianceData allianceData): base("ChatPanel/AllianceHeader")
	{
		_allianceData = allianceData;
		Name = _allianceData.Name;
	}

	public Property<Texture2D> IconProperty
	{
		get { return _privateIconProperty; }
	}

	/// <summary>
	/// Each plain property reads and writes its backing Property object, so views bound to it see
	/// the change.
	/// </summary>
	public Texture2D Icon
	{
		get { return IconProperty.GetValue(); }
		set { IconProperty.SetValue(value); }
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

	public Property<Texture2D> FormTextureProperty
	{
		get { return _privateFormTextureProperty; }
	}

	public Texture2D FormTexture
	{
		get { return FormTextureProperty.GetValue(); }
		set { FormTextureProperty.SetValue(value); }
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		
		// Hands the crest data and the icon and form properties to DataHelper, with SetImage as
		// its callback, to fill the crest.
		DataHelper.InitAllianceCrest(_allianceData.Gerb, IconProperty, FormTextureProperty, SetImage);
		
		Name = _allianceData.Name;
	}
}
