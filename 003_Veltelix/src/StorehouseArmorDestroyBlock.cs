using Data;
using DictionaryInfo;
using EZData;

/// <summary>
/// Block that lets the player destroy a stored armor item.
/// </summary>
public class StorehouseArmorDestroyBlock : DynamicControl
{
	#region Fields.

	/// <summary>
	/// Armor to destroy.
	/// </summary>
	private readonly ArmorData _armor;

	#endregion Fields.

	#region Properties.

	/// <summary>
	/// Destroy button text.
	/// </summary>
	public Property<string> DestroyButtonTextProperty { get { return this._privateDestroyButtonTextProperty; } }
	private readonly Property<string> _privateDestroyButtonTextProperty = new Property<string>();

	/// <summary>
	/// Destroy button text.
	/// </summary>
	public string DestroyButtonText
	{
		get
		{
			return this.DestroyButtonTextProperty.GetValue();
		}
		set
		{
			this.DestroyButtonTextProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Description.
	/// </summary>
	public Property<string> DescriptionProperty { get { return this._privateDescriptionProperty; } }
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	/// <summary>
	/// Description.
	/// </summary>
	public string Description
	{
		get
		{
			return this.DescriptionProperty.GetValue();
		}
		set
		{
			this.DescriptionProperty.SetValue(value);
		}
	}

	#endregion //Properties.

	#region Constructor.

	/// <summary>
	/// Initializes a new instance of the <see cref="StorehouseArmorDestroyBlock"/>.
	/// </summary>
	public StorehouseArmorDestroyBlock(ArmorData armor) : base("BuildingsPanel/Blacksmith/Storage/StorageArmorPanel/StorageArmorDestroyBlock")
	{
		this._armor = armor;
	}

	#endregion Constructor.

	#region Methods.

	protected override void CreateControls()
	{
		base.CreateControls();
		this.DestroyButtonText = Language.Common.Destroy;
		this.Description = Language.ArmorsMoreDetailed_Dialog.AfterDestructionItemYouWillBeRefundedPartiallyOfMaterials;
	}

	/// <summary>
	/// Destroy button click.
	/// </summary>
	public void DestroyClick()
	{
		// Sends the destroy request for this armor's key in the current city. The panel closes
		// when the craft manager raises ArmorChanged, not here.
		CoreBase.Server.Craft.DestroyArmor(CoreBase.Game.User.CurrentCityId, this._armor.Key);
	}

	#endregion Methods.
}
