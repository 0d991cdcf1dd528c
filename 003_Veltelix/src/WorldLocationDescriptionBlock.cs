using EZData;
using UnityEngine;

/// <summary>
/// The description of a world location in its dialog: its picture, a text and its level.
/// Subclasses fill it for their kind of location.
/// </summary>
public class WorldLocationDescriptionBlock : DialogControl
{
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateLevelProperty = new Property<string>();
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	public WorldLocationDescriptionBlock(string prefabName) : base(prefabName)
	{
	}

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	public Property<string> LevelProperty { get { return _privateLevelProperty; } }
	public string Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }

	public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
	public Texture2D Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }
}
