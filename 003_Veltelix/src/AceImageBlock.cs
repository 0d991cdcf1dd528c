/*
 * Shows the ace in Data "ace". The name, description and picture come from the dictionary ace and
 * its id, so CreateControls sets them once. Only the level line depends on the player's progress,
 * so AcesUpdate rewrites just that line on each change, and CreateControls calls it once to fill
 * it at the start.
 */
using EZData;
using UnityEngine;

/// <summary>
/// The ace's picture, name, level and description (Data "ace").
/// </summary>
public class AceImageBlock : BaseBlock
{
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateLevelProperty = new Property<string>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	public AceImageBlock()
		: base("Aces/AcePanel/AceImageBlock")
	{
	}

	public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> LevelProperty { get { return _privateLevelProperty; } }
	public string Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var ace = Data.Get<DictionaryInfo.Ace>("ace");
		// The language lists are indexed by the ace's id.
		Name = (string)Language.PantheonAes.Aes_Name[ace.Id];
		Description = (string)Language.PantheonAes.Aes_Description_Full[ace.Id];
		SetImage(ImageProperty, ace.Image);
		AcesUpdate();
	}

	protected override void AcesUpdate()
	{
		base.AcesUpdate();
		var ace = Data.Get<DictionaryInfo.Ace>("ace");
		// The format gets the player's level and the number of levels. For example, level 2 of an
		// ace with 5 levels fills in 2 and 5.
		Level = string.Format(Language.PantheonAes.LevelOfAes_NofN, DataHelper.GetAceLevel(ace.Id, Data.CityId), ace.Levels.Count);
	}
}
