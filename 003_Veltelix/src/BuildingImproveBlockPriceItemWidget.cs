/*
 * Shows one entry of a price: the item's icon, the needed amount and the item's name. SetValues
 * stores the item id and amount, then UpdateValue fills the three bound properties and compares
 * the amount with what is held. In alliance-city mode the held count comes from the alliance city
 * instead of the user, and the widget also refreshes on alliance-city updates. A click raises
 * OpenItemEvent with the item id only while the held count falls short. Clean drops the click
 * listeners and the alliance-city subscription.
 */
using UnityEngine;

public class BuildingImproveBlockPriceItemWidget : DynamicControl {
	private bool _forAllianceCity;

	private int _itemId;

	private long _value;

	/// <summary>
	/// Set by UpdateValue; gates whether OnClick raises OpenItemEvent.
	/// </summary>
	private bool _isItemRequired;

	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<string> _privateValueTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateCaptionTextProperty = new EZData.Property<string>();

	public EZData.Property<Texture2D> ImageProperty {
		get {
			return _privateImageProperty;
		}
	}

	public Texture2D Image {
		get {
			return ImageProperty.GetValue();
		}
		set {
			ImageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ValueTextProperty {
		get {
			return _privateValueTextProperty;
		}
	}

	public string ValueText {
		get {
			return ValueTextProperty.GetValue();
		}
		set {
			ValueTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CaptionTextProperty {
		get {
			return _privateCaptionTextProperty;
		}
	}

	public string CaptionText {
		get {
			return CaptionTextProperty.GetValue();
		}
		set {
			CaptionTextProperty.SetValue(value);
		}
	}

	public event ParameterHandler<int> OpenItemEvent;

	public BuildingImproveBlockPriceItemWidget(bool forAllianceCity = false)
		: base("Blocks/ImprovePriceItemInfoValue") {
		_forAllianceCity = forAllianceCity;
	}

	public void OnClick() {
		if (_isItemRequired && this.OpenItemEvent != null) {
			this.OpenItemEvent(_itemId);
		}
	}

	private void UpdateValue() {
		SetImage(ImageProperty, CoreBase.Game.Dictionary.Items[_itemId].IconURL, false);
		long num = 0;
		// A missing user or alliance-city entry counts as zero held. For example, needing 5 with 3
		// held marks the item as required.
		num = ((!_forAllianceCity) ? ((DataHelper.GetUserItem(_itemId) != null) ? DataHelper.GetUserItem(_itemId).Count : 0) : ((DataHelper.GetAllianceCityItem(_itemId) != null) ? DataHelper.GetAllianceCityItem(_itemId).Count : 0));
		_isItemRequired = _value > num;
		// The amount gets the "FF0000" markup color when short and "FFE49C" otherwise.
		ValueText = string.Format("[{1}]{0}[-]", "x" + Helper.ConvertIntNumberToString(_value, 10000, true), _isItemRequired ? "FF0000" : "FFE49C");
		CaptionText = string.Format("[{1}]{0}[-]", Language.Items.Name[_itemId].Value, "FFE49C");
	}

	public void SetValues(int itemId, long value) {
		_itemId = itemId;
		_value = value;
		UpdateValue();
		if (_forAllianceCity) {
			CoreBase.Game.AllianceCityManager.AllianceCityChanged += AllianceCityChangedHandler;
		}
	}

	public override void Clean() {
		base.Clean();
		OpenItemEvent = null;
		if (_forAllianceCity) {
			CoreBase.Game.AllianceCityManager.AllianceCityChanged -= AllianceCityChangedHandler;
		}
	}

	private void AllianceCityChangedHandler(UpdateTypes type) {
		// Only Update notifications recompute the counts; other types are ignored.
		if (type == UpdateTypes.Update) {
			UpdateValue();
		}
	}
}
