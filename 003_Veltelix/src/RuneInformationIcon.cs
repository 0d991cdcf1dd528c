/*
 * Shows a rune's icon and name in the rune shop's fragment icon block. The stone is fixed at
 * construction, and both values are filled in CreateControls after the base build. The icon is
 * always taken from the legendary level.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;


public class RuneInformationIcon : DynamicControl
{
    private UISprite _classSprite;
    /// <summary>
    /// Supplied by the constructor and read only when CreateControls runs.
    /// </summary>
    protected readonly DictionaryInfo.Stone Stone;

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	private readonly Property<string> _privateStoneNameProperty = new Property<string>();

	public RuneInformationIcon(DictionaryInfo.Stone stone)
		:base("BuildingsPanel/RuneShop/RuneInfo/FragmentIconBlock")
    {
        Stone = stone;
	}

    public Property<Texture2D> ImageProperty
    {
      get
      {
        return this._privateImageProperty;
      }
    }
    public Texture2D Image
    {
      get { return ImageProperty.GetValue(); }
      set { ImageProperty.SetValue(value); }
    }

    public Property<string> StoneNameProperty
    {
      get
      {
        return this._privateStoneNameProperty;
      }
    }
    public string StoneName
    {
      get { return StoneNameProperty.GetValue(); }
      set { StoneNameProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The icon goes through SetImage into ImageProperty, while the name is assigned directly.
        SetImage(ImageProperty, Stone.GetIconByLevel(MaterialClassType.Legendary));
        StoneName = Stone.Name;
    }    

}
