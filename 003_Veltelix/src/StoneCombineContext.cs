/*
 * A data-binding context for one stone at one material class. The constructor fills the stone
 * name, the class color, the localized class name and the stone's icon for that class level.
 * InfoClick opens the jewelry information dialog in information mode for the same stone and class.
 * The icon is loaded through the control passed to the constructor, which is used only there and
 * not stored.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class StoneCombineContext : Context
{
	/// <summary>
	/// Kept only so InfoClick can hand the same stone and class to the information dialog.
	/// </summary>
	protected readonly DictionaryInfo.Stone _stone;

	protected readonly MaterialClassType _materialClassType;

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	private readonly Property<string> _privateMaterialColorProperty = new Property<string>();

	private readonly Property<Texture2D> _privateMaterialClassProperty = new Property<Texture2D>();

	private readonly Property<string> _privateMaterialNameProperty = new Property<string>();

	private readonly Property<string> _privateCountProperty = new Property<string>();

	private readonly Property<string> _privateStoneNameProperty = new Property<string>();

	public Property<Texture2D> ImageProperty => _privateImageProperty;

	public Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}

	public Property<string> MaterialColorProperty => _privateMaterialColorProperty;

	public string MaterialColor
	{
		get
		{
			return MaterialColorProperty.GetValue();
		}
		set
		{
			MaterialColorProperty.SetValue(value);
		}
	}

	public Property<Texture2D> MaterialClassProperty => _privateMaterialClassProperty;

	public Texture2D MaterialClass
	{
		get
		{
			return MaterialClassProperty.GetValue();
		}
		set
		{
			MaterialClassProperty.SetValue(value);
		}
	}

	public Property<string> MaterialNameProperty => _privateMaterialNameProperty;

	public string MaterialName
	{
		get
		{
			return MaterialNameProperty.GetValue();
		}
		set
		{
			MaterialNameProperty.SetValue(value);
		}
	}

	public Property<string> CountProperty => _privateCountProperty;

	public string Count
	{
		get
		{
			return CountProperty.GetValue();
		}
		set
		{
			CountProperty.SetValue(value);
		}
	}

	public Property<string> StoneNameProperty => _privateStoneNameProperty;

	public string StoneName
	{
		get
		{
			return StoneNameProperty.GetValue();
		}
		set
		{
			StoneNameProperty.SetValue(value);
		}
	}

	public StoneCombineContext(DictionaryInfo.Stone stone, MaterialClassType materialClassType, DynamicControl control)
	{
		_stone = stone;
		_materialClassType = materialClassType;
		// stone must be non-null; its Name and icon are read without a check.
		StoneName = stone.Name;
		MaterialColor = DataHelper.GetMaterialClassTypeColor(materialClassType, false);
		// The enum's integer value indexes the localized type names, so every class needs an entry
		// at its numeric position.
		MaterialName = (string)Language.Forge_Dialog.Material_Types[(int)materialClassType];
		// The icon depends on both the stone and the class level.
		control.SetImage(ImageProperty, stone.GetIconByLevel(materialClassType));
	}

	public void InfoClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
		// The opened panel receives the stone, class and information state under the keys "stone",
		// "class" and "state".
		PanelData panelData = new PanelData();
		panelData.Set("stone", _stone);
		panelData.Set("class", _materialClassType);
		panelData.Set("state", JewelryInformationDialog.JewelryInformationState.Information);
		PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), panelData);
	}
}
