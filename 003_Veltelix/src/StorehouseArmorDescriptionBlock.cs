/*
 * Shows an armor's material quality both as a number and as a localized line. CreateControls sets
 * the numeric MaterialQuality from the armor's MaterialClass and formats the quality name through
 * the dialog's QualityOfItem template.
 */
using Data;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

public class StorehouseArmorDescriptionBlock : BaseBlock
{
	private readonly DictionaryInfo.Armor _armor;

	#region Properties.

	/// <summary>
	/// Material quality.
	/// </summary>
	public Property<int> MaterialQualityProperty { get { return this._privateMaterialQualityProperty; } }
	private readonly Property<int> _privateMaterialQualityProperty = new Property<int>();

	/// <summary>
	/// Material quality.
	/// </summary>
	public int MaterialQuality
	{
		get
		{
			return this.MaterialQualityProperty.GetValue();
		}
		set
		{
			this.MaterialQualityProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Material quality name.
	/// </summary>
	public Property<string> MaterialQualityNameProperty { get { return this._privateMaterialQualityNameProperty; } }
	private readonly Property<string> _privateMaterialQualityNameProperty = new Property<string>();

	/// <summary>
	/// Material quality name.
	/// </summary>
	public string MaterialQualityName
	{
		get
		{
			return this.MaterialQualityNameProperty.GetValue();
		}
		set
		{
			this.MaterialQualityNameProperty.SetValue(value);
		}
	}

	#endregion //Properties.

	#region Constructor.

	/// <summary>
	/// Initializes a new instance of the <see cref="StorehouseArmorDescriptionBlock"/>.
	/// </summary>
	public StorehouseArmorDescriptionBlock(DictionaryInfo.Armor armor) : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/DescriptionBlock")
	{
		this._armor = armor;
	}

	#endregion Constructor.

	#region Methods.

	protected override void CreateControls()
	{
		base.CreateControls();
		// The enum's integer value is bound directly, so the layout receives the raw class number.
		this.MaterialQuality = (int)this._armor.MaterialClass;
		// Material_Types is indexed by the same integer, so it must have an entry at every
		// MaterialClass value; for example, a class with value 3 takes the Value of entry 3 and
		// places it in the QualityOfItem template.
		this.MaterialQualityName = string.Format(Language.ArmorsMoreDetailed_Dialog.QualityOfItem, Language.Forge_Dialog.Material_Types[(int)this._armor.MaterialClass].Value);
	}

	#endregion Methods.
}
