/*
 * Shows one boost row for a character type. The type's enum name becomes the title and the value
 * becomes the text; both are fixed at construction and written into the bound labels when the
 * controls are built.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;
using DictionaryInfo;

public class StorehouseArmorBoost : DynamicControl
{
	private readonly CharacterType _type;
	private readonly float _value;

	#region Properties.

	/// <summary>
	/// Title.
	/// </summary>
	public Property<string> TitleProperty { get { return this._privateTitleProperty; } }
	private readonly Property<string> _privateTitleProperty = new Property<string>();

	/// <summary>
	/// Title.
	/// </summary>
	public string Title
	{
		get
		{
			return this.TitleProperty.GetValue();
		}
		set
		{
			this.TitleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Value.
	/// </summary>
	public Property<string> ValueProperty { get { return this._privateValueProperty; } }
	private readonly Property<string> _privateValueProperty = new Property<string>();

	/// <summary>
	/// Value.
	/// </summary>
	public string Value
	{
		get
		{
			return this.ValueProperty.GetValue();
		}
		set
		{
			this.ValueProperty.SetValue(value);
		}
	}

	#endregion //Properties.

	#region Constructor.

	/// <summary>
	/// Initializes a new instance of the <see cref="StorehouseArmorBoost"/>.
	/// </summary>
	public StorehouseArmorBoost(CharacterType type, float value) : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/BoostItem")
	{
		this._type = type;
		this._value = value;
	}

	#endregion Constructor.

	#region Methods.

	protected override void CreateControls()
	{
		base.CreateControls();
		// Enum ToString gives the member name, not a localized string.
		this.Title = this._type.ToString();
		// float.ToString follows the current culture, so 1.5 may appear as "1,5", and no unit or
		// sign is added.
		this.Value = this._value.ToString();
	}

	#endregion Methods.
}
