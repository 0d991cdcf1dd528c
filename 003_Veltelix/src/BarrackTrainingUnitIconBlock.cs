/*
 * Shows the unit at the head of a city's training queue as a name and sprite, held in EZData
 * properties. CreateControls runs the same refresh as UnitsUpdated. That refresh hides the block
 * when the city's queue is empty. Otherwise it caches the first queue entry in _queueData, and
 * SetView then loads that entry's skin image. Subclasses can override SetView to draw from the
 * cached entry differently.
 */
using System.Linq;
using UnityEngine;
public class BarrackTrainingUnitIconBlock : BaseBlock
{
	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<Sprite> _privateUnitSpriteProperty = new EZData.Property<Sprite>();

	protected Data.UnitData _queueData;

	public EZData.Property<string> NameProperty
	{
		get { return this._privateNameProperty; }
	}

	public string Name
	{
		get { return this.NameProperty.GetValue(); }
		set { this.NameProperty.SetValue(value); }
	}

	public EZData.Property<Sprite> UnitSpriteProperty
	{
		get { return this._privateUnitSpriteProperty; }
	}

	public Sprite UnitSprite
	{
		get { return this.UnitSpriteProperty.GetValue(); }
		set { this.UnitSpriteProperty.SetValue(value); }
	}

	public BarrackTrainingUnitIconBlock(string prefabName = "BuildingsPanel/Barrack/Train/BarrackUnitTrainIconBlock")
		: base(prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.UnitsUpdated();
	}

	protected override void UnitsUpdated()
	{
		base.UnitsUpdated();
		if (this.Data == null)
		{
			return;
		}

		CityData data = CoreBase.Game.User.GetCity(this.Data.CityId);
		// An empty queue hides the block and returns early, so _queueData and Name keep whatever
		// an earlier refresh set.
		this.Visible = !(data.UnitsQueue.Count == 0);
		if (!this.Visible)
		{
			return;
		}

		// Only the first entry in the queue's enumeration order is shown.
		this._queueData = data.UnitsQueue.First().Value;
		this.Name = DataHelper.GetUnitName(this._queueData.Unit, 0);
		this.SetView();
	}

	protected virtual void SetView()
	{
		this.SetImage(this.UnitSpriteProperty, DataHelper.GetUnitSkin(this._queueData, 0), false);
	}

	public virtual void ResetImage()
	{
		if (this.UnitSpriteProperty != null)
		{
			this.SetImage(this.UnitSpriteProperty, null, false);
		}
	}
}
