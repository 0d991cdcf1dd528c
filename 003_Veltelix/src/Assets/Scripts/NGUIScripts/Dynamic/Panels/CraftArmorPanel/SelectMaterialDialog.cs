/*
 * Lets the player choose a quality class, Simple through Legendary, for the material held in one
 * craft slot. The constructor keeps the slot key and the caller's slot-to-selection dictionary.
 * CreateControls reads that slot's current class and material type to set the highlighted row, the
 * background and the icon. UpdateTiles then works out how many units of each class are still free
 * and passes each result to SetEnabledByClass, which enables or greys out the tile. A click on an
 * enabled tile writes the new class into the slot's dictionary entry and raises MaterialSelected;
 * a background click only raises the event.
 */
namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.CraftArmorPanel
{
	using Data;
	using EZData;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Braredex.Vikings.Server.API.Dictionary;

	/// <summary>
	/// SelectMaterialDialog class.
	/// </summary>
	public class SelectMaterialDialog : DynamicControl
	{
		#region Fields.

		/// <summary>
		/// Slot.
		/// </summary>
		private readonly MaterialSlot _slot;

		/// <summary>
		/// Selected materials.
		/// </summary>
		private readonly Dictionary<MaterialSlot, ICraftSelected> _selected;

		#endregion Fields.

		#region Properties.

		/// <summary>
		/// Position.
		/// </summary>
		public Property<Vector3> PositionProperty { get { return this._privatePositionProperty; } }
		/// <summary>
		/// Every bound value in this class follows one pattern: a readonly Property&lt;T&gt;
		/// backing field is exposed through a ...Property getter, and a plain property reads and
		/// writes it through GetValue and SetValue.
		/// </summary>
		private readonly Property<Vector3> _privatePositionProperty = new Property<Vector3>();

		/// <summary>
		/// Position.
		/// </summary>
		public Vector3 Position
		{
			get
			{
				return this.PositionProperty.GetValue();
			}
			set
			{
				this.PositionProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Selected material class.
		/// </summary>
		public Property<Texture2D> SelectedMaterialClassProperty { get { return this._privateSelectedMaterialClassProperty; } }
		private readonly Property<Texture2D> _privateSelectedMaterialClassProperty = new Property<Texture2D>();

		/// <summary>
		/// Selected material class.
		/// </summary>
		public Texture2D SelectedMaterialClass
		{
			get
			{
				return this.SelectedMaterialClassProperty.GetValue();
			}
			set
			{
				this.SelectedMaterialClassProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Selected image.
		/// </summary>
		public Property<Texture2D> SelectedImageProperty { get { return this._privateSelectedImageProperty; } }
		private readonly Property<Texture2D> _privateSelectedImageProperty = new Property<Texture2D>();

		/// <summary>
		/// Selected image.
		/// </summary>
		public Texture2D SelectedImage
		{
			get
			{
				return this.SelectedImageProperty.GetValue();
			}
			set
			{
				this.SelectedImageProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Line selected.
		/// </summary>
		public Property<int> LineSelectedProperty { get { return this._privateLineSelectedProperty; } }
		/// <summary>
		/// Holds the highlighted row index. The click handlers set 1 for Simple, 2 Usual, 3
		/// Unusual, 4 Magic, 5 Epic and 6 Legendary, while CreateControls sets it from the slot's
		/// MaterialClassType cast to int, so those literals must match the enum's integer values
		/// for the highlight to agree.
		/// </summary>
		private readonly Property<int> _privateLineSelectedProperty = new Property<int>();

		/// <summary>
		/// Line selected.
		/// </summary>
		public int LineSelected
		{
			get
			{
				return this.LineSelectedProperty.GetValue();
			}
			set
			{
				this.LineSelectedProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Simple material image.
		/// </summary>
		public Property<Texture2D> SimpleMaterialImageProperty { get { return this._privateSimpleMaterialImageProperty; } }
		private readonly Property<Texture2D> _privateSimpleMaterialImageProperty = new Property<Texture2D>();

		/// <summary>
		/// Simple material image.
		/// </summary>
		public Texture2D SimpleMaterialImage
		{
			get
			{
				return this.SimpleMaterialImageProperty.GetValue();
			}
			set
			{
				this.SimpleMaterialImageProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Usual material image.
		/// </summary>
		public Property<Texture2D> UsualMaterialImageProperty { get { return this._privateUsualMaterialImageProperty; } }
		private readonly Property<Texture2D> _privateUsualMaterialImageProperty = new Property<Texture2D>();

		/// <summary>
		/// Usual material image.
		/// </summary>
		public Texture2D UsualMaterialImage
		{
			get
			{
				return this.UsualMaterialImageProperty.GetValue();
			}
			set
			{
				this.UsualMaterialImageProperty.SetValue(value);
			}
		}

		/// <summary>
		///  Unusual material image.
		/// </summary>
		public Property<Texture2D> UnusualMaterialImageProperty { get { return this._privateUnusualMaterialImageProperty; } }
		private readonly Property<Texture2D> _privateUnusualMaterialImageProperty = new Property<Texture2D>();

		/// <summary>
		///  Unusual material image.
		/// </summary>
		public Texture2D UnusualMaterialImage
		{
			get
			{
				return this.UnusualMaterialImageProperty.GetValue();
			}
			set
			{
				this.UnusualMaterialImageProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Magic material image.
		/// </summary>
		public Property<Texture2D> MagicMaterialImageProperty { get { return this._privateMagicMaterialImageProperty; } }
		private readonly Property<Texture2D> _privateMagicMaterialImageProperty = new Property<Texture2D>();

		/// <summary>
		/// Magic material image.
		/// </summary>
		public Texture2D MagicMaterialImage
		{
			get
			{
				return this.MagicMaterialImageProperty.GetValue();
			}
			set
			{
				this.MagicMaterialImageProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Legendary material image.
		/// </summary>
		public Property<Texture2D> LegendaryMaterialImageProperty { get { return this._privateLegendaryMaterialImageProperty; } }
		private readonly Property<Texture2D> _privateLegendaryMaterialImageProperty = new Property<Texture2D>();

		/// <summary>
		/// Legendary material image.
		/// </summary>
		public Texture2D LegendaryMaterialImage
		{
			get
			{
				return this.LegendaryMaterialImageProperty.GetValue();
			}
			set
			{
				this.LegendaryMaterialImageProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Epic material image.
		/// </summary>
		public Property<Texture2D> EpicMaterialImageProperty { get { return this._privateEpicMaterialImageProperty; } }
		private readonly Property<Texture2D> _privateEpicMaterialImageProperty = new Property<Texture2D>();

		/// <summary>
		/// Epic material image.
		/// </summary>
		public Texture2D EpicMaterialImage
		{
			get
			{
				return this.EpicMaterialImageProperty.GetValue();
			}
			set
			{
				this.EpicMaterialImageProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Simple enabled.
		/// </summary>
		public Property<bool> SimpleEnabledProperty { get { return this._privateSimpleEnabledProperty; } }
		private readonly Property<bool> _privateSimpleEnabledProperty = new Property<bool>();

		/// <summary>
		/// Simple enabled.
		/// </summary>
		public bool SimpleEnabled
		{
			get
			{
				return this.SimpleEnabledProperty.GetValue();
			}
			set
			{
				this.SimpleEnabledProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Usual enabled.
		/// </summary>
		public Property<bool> UsualEnabledProperty { get { return this._privateUsualEnabledProperty; } }
		private readonly Property<bool> _privateUsualEnabledProperty = new Property<bool>();

		/// <summary>
		/// Usual enabled.
		/// </summary>
		public bool UsualEnabled
		{
			get
			{
				return this.UsualEnabledProperty.GetValue();
			}
			set
			{
				this.UsualEnabledProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Unusual enabled.
		/// </summary>
		public Property<bool> UnusualEnabledProperty { get { return this._privateUnusualEnabledProperty; } }
		private readonly Property<bool> _privateUnusualEnabledProperty = new Property<bool>();

		/// <summary>
		/// Unusual enabled.
		/// </summary>
		public bool UnusualEnabled
		{
			get
			{
				return this.UnusualEnabledProperty.GetValue();
			}
			set
			{
				this.UnusualEnabledProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Magic enabled.
		/// </summary>
		public Property<bool> MagicEnabledProperty { get { return this._privateMagicEnabledProperty; } }
		private readonly Property<bool> _privateMagicEnabledProperty = new Property<bool>();

		/// <summary>
		/// Magic enabled.
		/// </summary>
		public bool MagicEnabled
		{
			get
			{
				return this.MagicEnabledProperty.GetValue();
			}
			set
			{
				this.MagicEnabledProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Legendary enabled.
		/// </summary>
		public Property<bool> LegendaryEnabledProperty { get { return this._privateLegendaryEnabledProperty; } }
		private readonly Property<bool> _privateLegendaryEnabledProperty = new Property<bool>();

		/// <summary>
		/// Legendary enabled.
		/// </summary>
		public bool LegendaryEnabled
		{
			get
			{
				return this.LegendaryEnabledProperty.GetValue();
			}
			set
			{
				this.LegendaryEnabledProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Epic enabled.
		/// </summary>
		public Property<bool> EpicEnabledProperty { get { return this._privateEpicEnabledProperty; } }
		private readonly Property<bool> _privateEpicEnabledProperty = new Property<bool>();

		/// <summary>
		/// Epic enabled.
		/// </summary>
		public bool EpicEnabled
		{
			get
			{
				return this.EpicEnabledProperty.GetValue();
			}
			set
			{
				this.EpicEnabledProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Simple count.
		/// </summary>
		public Property<string> SimpleCountProperty { get { return this._privateSimpleCountProperty; } }
		private readonly Property<string> _privateSimpleCountProperty = new Property<string>();

		/// <summary>
		/// Simple count.
		/// </summary>
		public string SimpleCount
		{
			get
			{
				return this.SimpleCountProperty.GetValue();
			}
			set
			{
				this.SimpleCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Usual count.
		/// </summary>
		public Property<string> UsualCountProperty { get { return this._privateUsualCountProperty; } }
		private readonly Property<string> _privateUsualCountProperty = new Property<string>();

		/// <summary>
		/// Usual count.
		/// </summary>
		public string UsualCount
		{
			get
			{
				return this.UsualCountProperty.GetValue();
			}
			set
			{
				this.UsualCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Unusual count.
		/// </summary>
		public Property<string> UnusualCountProperty { get { return this._privateUnusualCountProperty; } }
		private readonly Property<string> _privateUnusualCountProperty = new Property<string>();

		/// <summary>
		/// Unusual count.
		/// </summary>
		public string UnusualCount
		{
			get
			{
				return this.UnusualCountProperty.GetValue();
			}
			set
			{
				this.UnusualCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Magic count.
		/// </summary>
		public Property<string> MagicCountProperty { get { return this._privateMagicCountProperty; } }
		private readonly Property<string> _privateMagicCountProperty = new Property<string>();

		/// <summary>
		/// Magic count.
		/// </summary>
		public string MagicCount
		{
			get
			{
				return this.MagicCountProperty.GetValue();
			}
			set
			{
				this.MagicCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Legendary count.
		/// </summary>
		public Property<string> LegendaryCountProperty { get { return this._privateLegendaryCountProperty; } }
		private readonly Property<string> _privateLegendaryCountProperty = new Property<string>();

		/// <summary>
		/// Legendary count.
		/// </summary>
		public string LegendaryCount
		{
			get
			{
				return this.LegendaryCountProperty.GetValue();
			}
			set
			{
				this.LegendaryCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Epic count.
		/// </summary>
		public Property<string> EpicCountProperty { get { return this._privateEpicCountProperty; } }
		private readonly Property<string> _privateEpicCountProperty = new Property<string>();

		/// <summary>
		/// Epic count.
		/// </summary>
		public string EpicCount
		{
			get
			{
				return this.EpicCountProperty.GetValue();
			}
			set
			{
				this.EpicCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Material selected.
		/// </summary>
		public event EmptyHandler MaterialSelected;

		#endregion Properties.

		#region Constructor.

		/// <summary>
		/// Initializes a new instance of the SelectMaterialDialog class.
		/// </summary>
		public SelectMaterialDialog(MaterialSlot slot, Dictionary<MaterialSlot, ICraftSelected> selected) : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/CraftSelectMaterial")
		{
			// The dictionary is the caller's own instance, so class changes made here are seen by
			// whoever built the dialog, and UpdateTiles reads the other slots' picks from it. The
			// slot key must be present and map to a CraftSelectedMaterial, or the lookups and
			// casts in CreateControls, UpdateTiles and the click handlers throw.
			this._slot = slot;
			this._selected = selected;
		}

		#endregion Constructor.

		#region Methods.

		/// <summary>
		/// Default size of panel.
		/// </summary>
		public override Point PreferableSize
		{
			get
			{
				return new Point(768, 0);
			}
		}

		/// <summary>
		/// Simple click.
		/// </summary>
		public void SimpleClick()
		{
			// Acts only when UpdateTiles enabled this tile, so a class without free units can't be
			// picked. The highlight index, the background image suffix and ClassType are set
			// together so the three stay in step; the other five click handlers follow the same
			// steps with their own index and class.
			if (this.SimpleEnabled)
			{
				this.LineSelected = 1;
				this.SetImageFromResource(this.SelectedMaterialClassProperty, "materialClassBackground/material_background" + 1);
					
				((CraftSelectedMaterial)this._selected[this._slot]).ClassType = MaterialClassType.Simple;
				// The event carries no arguments; listeners read the new choice from the slot's
				// entry in the shared dictionary.
				if (this.MaterialSelected != null)
				{
					this.MaterialSelected();
				}
			}
		}

		/// <summary>
		/// Background click.
		/// </summary>
		public void BackgroundClick()
		{
			// Raises MaterialSelected without changing the slot's class, so listeners get the same
			// signal as after a pick and find the previous class still in the dictionary.
			if (this.MaterialSelected != null)
			{
				this.MaterialSelected();
			}
		}


		/// <summary>
		/// Usual click.
		/// </summary>
		public void UsualClick()
		{
			if (this.UsualEnabled)
			{
				this.LineSelected = 2;
				this.SetImageFromResource(this.SelectedMaterialClassProperty, "materialClassBackground/material_background" + 2);

				((CraftSelectedMaterial)this._selected[this._slot]).ClassType = MaterialClassType.Usual;
				if (this.MaterialSelected != null)
				{
					this.MaterialSelected();
				}
			}
		}

		/// <summary>
		/// Unusual click.
		/// </summary>
		public void UnusualClick()
		{
			if (this.UnusualEnabled)
			{
				this.LineSelected = 3;
				this.SetImageFromResource(this.SelectedMaterialClassProperty, "materialClassBackground/material_background" + 3);

				((CraftSelectedMaterial)this._selected[this._slot]).ClassType = MaterialClassType.Unusual;
				if (this.MaterialSelected != null)
				{
					this.MaterialSelected();
				}
			}
		}

		/// <summary>
		/// Magic click.
		/// </summary>
		public void MagicClick()
		{
			if (this.MagicEnabled)
			{
				this.LineSelected = 4;
				this.SetImageFromResource(this.SelectedMaterialClassProperty, "materialClassBackground/material_background" + 4);

				((CraftSelectedMaterial)this._selected[this._slot]).ClassType = MaterialClassType.Magic;
				if (this.MaterialSelected != null)
				{
					this.MaterialSelected();
				}
			}
		}

		/// <summary>
		/// Epic click.
		/// </summary>
		public void EpicClick()
		{
			if (this.EpicEnabled)
			{
				// Epic takes index 5 and Legendary 6, while SetEnabledByClass lists Legendary
				// before Epic; only the index values matter for matching the enum.
				this.LineSelected = 5;
				this.SetImageFromResource(this.SelectedMaterialClassProperty, "materialClassBackground/material_background" + 5);

				((CraftSelectedMaterial)this._selected[this._slot]).ClassType = MaterialClassType.Epic;
				if (this.MaterialSelected != null)
				{
					this.MaterialSelected();
				}
			}
		}

		/// <summary>
		/// Legendary click.
		/// </summary>
		public void LegendaryClick()
		{
			if (this.LegendaryEnabled)
			{
				this.LineSelected = 6;
				this.SetImageFromResource(this.SelectedMaterialClassProperty, "materialClassBackground/material_background" + 6);

				((CraftSelectedMaterial)this._selected[this._slot]).ClassType = MaterialClassType.Legendary;
				if (this.MaterialSelected != null)
				{
					this.MaterialSelected();
				}
			}
		}

		/// <summary>
		/// The base call first creates the bound UI. The slot's current class and material are then
		/// shown, the dialog is placed, layout is refreshed for it and its parent, and the tiles
		/// are filled last.
		/// </summary>
		protected override void CreateControls()
		{
			base.CreateControls();

			// Uses the enum's integer value both as the row index and as the background suffix;
			// for example, a class whose value is 3 gives row 3 and
			// "materialClassBackground/material_background3".
			this.LineSelected = (int)((CraftSelectedMaterial)this._selected[this._slot]).ClassType;
			this.SetImageFromResource(this.SelectedMaterialClassProperty, "materialClassBackground/material_background" + (int)((CraftSelectedMaterial)this._selected[this._slot]).ClassType);
			// The large icon is the game dictionary's icon for the slot's material type, so
			// Materials must contain that type.
			this.SetImage(this.SelectedImageProperty, CoreBase.Game.Dictionary.Materials[((CraftSelectedMaterial)this._selected[this._slot]).Type].Icon);

			// The position is set before Update so the refreshed layout uses it. Parent must
			// already be set here, because Parent.Update is called without a check.
			this.Position = new Vector3(0, -439, 0);
			this.Update();
			this.Parent.Update();

			// The tiles are computed after the slot's class is shown, because UpdateTiles reads
			// that same class to decide which tile's count is left unreduced.
			this.UpdateTiles();
		}

		/// <summary>
		/// Updates tiles.
		/// </summary>
		void UpdateTiles()
		{
			// The user's stock is keyed by material type, and each entry's Classes maps a
			// MaterialClassType to the number of units owned. The lookup on the slot's type below
			// throws if the user has no entry for that type.
			Dictionary<int, global::Data.MaterialData> materials = CoreBase.Game.User.Materials;

			// All six labels are reset to "x0" first, so a class missing from the user's Classes
			// map keeps a zero count.
			this.SimpleCount = "x" + 0;
			this.UsualCount = "x" + 0;
			this.UnusualCount = "x" + 0;
			this.MagicCount = "x" + 0;
			this.LegendaryCount = "x" + 0;
			this.EpicCount = "x" + 0;

			// Walks only the classes listed for the slot's material type in the user's stock,
			// calling SetEnabledByClass once per listed class.
			foreach(var _class in materials[((CraftSelectedMaterial)this._selected[this._slot]).Type].Classes)
			{
				int _usedCount = 0;
				foreach(var material in this._selected)
				{
					// Counts slots whose entry is a CraftSelectedMaterial of the same type with
					// this class. The current slot never matches, because its own class differs
					// from the key whenever the last test passes. For the class this slot already
					// holds the count stays 0, so that tile shows the full stock.
					if (material.Value is CraftSelectedMaterial && ((CraftSelectedMaterial)material.Value).Type == ((CraftSelectedMaterial)this._selected[this._slot]).Type && material.Value.ClassType == _class.Key && ((CraftSelectedMaterial)this._selected[this._slot]).ClassType != _class.Key)
						_usedCount++;
				}

				// A tile is disabled and shows x0 when nothing is owned or every owned unit is
				// taken; otherwise it shows what is left. Example: 3 Magic units are owned, two
				// other slots use Magic of this type and this slot is Simple, so used is 2 and the
				// Magic tile is enabled with x1; with three such slots the tile would be disabled.
				if (_usedCount >= _class.Value || _class.Value == 0)
					this.SetEnabledByClass(false, _class.Key, 0);
				else
					this.SetEnabledByClass(true, _class.Key, _class.Value - _usedCount);
			}
		}

		/// <summary>
		/// Sets enabled by class.
		/// </summary>
		/// <param name="enabled">True - enabled.</param>
		/// <param name="classType">Material class.</param>
		/// <param name="count">Available count.</param>
		void SetEnabledByClass(bool enabled, MaterialClassType classType, int count)
		{
			// Maps one class to its three bound values: the enabled flag, the "x" + count label
			// and the tile image. The image is set only when enabling, so a disabled tile keeps
			// whatever texture it had before.
			switch (classType)
			{
				case MaterialClassType.Simple:
				{
					this.SimpleEnabled = enabled;
					this.SimpleCount = "x" + count;
					if (enabled)
						this.SetImage(this.SimpleMaterialImageProperty, CoreBase.Game.Dictionary.Materials[((CraftSelectedMaterial)this._selected[this._slot]).Type].Icon);
					break;
				}
				case MaterialClassType.Usual:
				{
					this.UsualEnabled = enabled;
					this.UsualCount = "x" + count;
					if (enabled)
						this.SetImage(this.UsualMaterialImageProperty, CoreBase.Game.Dictionary.Materials[((CraftSelectedMaterial)this._selected[this._slot]).Type].Icon);
					break;
				}
				case MaterialClassType.Unusual:
				{
					this.UnusualEnabled = enabled;
					this.UnusualCount = "x" + count;
					if (enabled)
						this.SetImage(this.UnusualMaterialImageProperty, CoreBase.Game.Dictionary.Materials[((CraftSelectedMaterial)this._selected[this._slot]).Type].Icon);
					break;
				}
				case MaterialClassType.Magic:
				{
					this.MagicEnabled = enabled;
					this.MagicCount = "x" + count;
					if (enabled)
						this.SetImage(this.MagicMaterialImageProperty, CoreBase.Game.Dictionary.Materials[((CraftSelectedMaterial)this._selected[this._slot]).Type].Icon);
					break;
				}
				case MaterialClassType.Legendary:
				{
					this.LegendaryEnabled = enabled;
					this.LegendaryCount = "x" + count;
					if (enabled)
						this.SetImage(this.LegendaryMaterialImageProperty, CoreBase.Game.Dictionary.Materials[((CraftSelectedMaterial)this._selected[this._slot]).Type].Icon);
					break;
				}
				case MaterialClassType.Epic:
				{
					this.EpicEnabled = enabled;
					this.EpicCount = "x" + count;
					if (enabled)
						this.SetImage(this.EpicMaterialImageProperty, CoreBase.Game.Dictionary.Materials[((CraftSelectedMaterial)this._selected[this._slot]).Type].Icon);
					break;
				}
				// Any other MaterialClassType value leaves every tile unchanged.
				default:
				{
					break;
				}
			}
		}
		#endregion Methods.
	}
}
