using EZData;
using UnityEngine;

/// <summary>
/// An alliance block that shows the alliance's crest (its icon over its form).
/// </summary>
public class AllianceItemWithCrest : DynamicControl
{
	private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();

	public AllianceItemWithCrest(string prefabName = null) : base(prefabName)
	{
	}

	public Property<Texture2D> IconTextureProperty
	{
		get { return _privateIconTextureProperty; }
	}

	public Texture2D IconTexture
	{
		get { return IconTextureProperty.GetValue(); }
		set { IconTextureProperty.SetValue(value); }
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

	/// <summary>
	/// Shows the crest; false when the crest cannot be read.
	/// </summary>
	protected bool InitCrest(string crest)
	{
		return DataHelper.InitAllianceCrest(crest, IconTextureProperty, FormTextureProperty, SetImage);
	}
}
