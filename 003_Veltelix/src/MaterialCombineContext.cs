/*
 * Holds the bindable values for one material slot in a combine view: icon, class background,
 * coloured class label, count text and name. The constructor fills the icon and the background
 * through the given control's image loaders and builds the label. Count and MaterialName stay
 * unset until a caller assigns them.
 */
using EZData;
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;


public class MaterialCombineContext : Context
{
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateMaterialClassProperty = new Property<Texture2D>();
	private readonly Property<string> _privateLabelProperty = new Property<string>();
	private readonly Property<string> _privateCountProperty = new Property<string>();
	private readonly Property<string> _privateMaterialNameProperty = new Property<string>();
	public MaterialCombineContext(int materialId, MaterialClassType classType, DynamicControl control)
		:base()
	{
		// The material id must exist in the game dictionary's material table; its icon is loaded
		// into ImageProperty.
		control.SetImage(ImageProperty, CoreBase.Game.Dictionary.Materials[materialId].Icon);
		control.SetImageFromResource(MaterialClassProperty, DataHelper.GetMaterialBackgroundPath(classType));
		// The class name is wrapped in a colour tag from DataHelper and closed with "[-]". The
		// name is taken from Material_Types by the numeric value of the class.
		Label = string.Format("[{0}]{1}[-]", DataHelper.GetMaterialClassTypeColor(classType), Language.Forge_Dialog.Material_Types[(int)classType]);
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

    public Property<Texture2D> MaterialClassProperty
    {
      get
      {
        return this._privateMaterialClassProperty;
      }
    }

    public Texture2D MaterialClass 
    {
      get { return MaterialClassProperty.GetValue(); }
      set { MaterialClassProperty.SetValue(value); }
    }

    public Property<string> LabelProperty
    {
      get
      {
        return this._privateLabelProperty;
      }
    }

    public string Label 
    {
      get { return LabelProperty.GetValue(); }
      set { LabelProperty.SetValue(value); }
    }

    public Property<string> CountProperty
    {
      get
      {
        return this._privateCountProperty;
      }
    }

    public string Count 
    {
      get { return CountProperty.GetValue(); }
      set { CountProperty.SetValue(value); }
    }

    public Property<string> MaterialNameProperty
    {
      get
      {
        return this._privateMaterialNameProperty;
      }
    }

    public string MaterialName 
    {
      get { return MaterialNameProperty.GetValue(); }
      set { MaterialNameProperty.SetValue(value); }
    }
}
