/*
 * Characteristics block for one armor, built on a prefab whose content sits under a "Table" child;
 * the block's height follows that content. CreateControls sets the title and then calls
 * CreateBoosts.
 */
using Data;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

public class StorehouseArmorCharacteristicBlock : DynamicControl
{
	private readonly DictionaryInfo.Armor _armor;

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

	public override Transform ContentTransform
	{
		get
		{
			// Transform.Find returns null when the instance has no child named "Table", so the
			// prefab must contain one for PreferableSize to measure.
			return this.Instance.transform.Find("Table");
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// The width is fixed at 740 and the height is the content bounds plus 70; for example,
			// content 230 tall gives 300.
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.ContentTransform);
			return new Point(Mathf.RoundToInt(740), Mathf.RoundToInt(bounds.size.y) + 70);
		}
	}

	#endregion //Properties.

	#region Constructor.

		/// <summary>
		/// Initializes a new instance of the <see cref="StorehouseArmorCharacteristicBlock"/>.
		/// </summary>
		public StorehouseArmorCharacteristicBlock(DictionaryInfo.Armor armor) : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/CharacteristicsBlock")
	{
		this._armor = armor;
	}

	#endregion Constructor.

	#region Methods.

	protected override void CreateControls()
	{
		base.CreateControls();
		this.Title = "Характеристики";
		this.CreateBoosts();
	}

	void CreateBoosts()
	{
	}

	private HorizontalLayout CreateLine()
	{
		HorizontalLayout obj = new HorizontalLayout(HorizontalAnchor.Left);
		obj.AddChild(new SpacingControl(15));
		return obj;
	}

	#endregion Methods.
}
