/*
 * Displays one boost type as a list row: its name and description, whether the user currently has
 * it running, the remaining time and progress, and how many items the user owns that could start
 * it. CreateControls resolves the item-count formatter, fills the data, and subscribes to item
 * changes and a once-per-second tick; Clean removes both subscriptions. A change of the active
 * state raises Repositioned so a container can relayout, because the row's preferred size depends
 * on it. Icons load only while the caption content is visible.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System.Collections.Generic;
using UnityEngine;

public class BoostItem : DynamicControl
{
	/// <summary>
	/// Fixed for each row; every lookup in user boosts, dictionary entries and item counts is keyed
	/// by it.
	/// </summary>
	private readonly BoostType _type;

	private UIWidget _effectWidget;

	/// <summary>
	/// Set by SetContentVisible; while it is false, UpdateData skips icon loading.
	/// </summary>
	protected bool _contentVisible;

	private Transform _content;

	/// <summary>
	/// Resolved in CreateControls; UpdateItemsCounter uses it to turn the owned count into display
	/// text.
	/// </summary>
	private IBoostItemHelper _filler;

	public BoostItem(BoostType type)
		: base("BoostItem")
	{
		_type = type;
		// Name and description are resolved once here and are not refreshed later.
		Name = GetLocalizedBoostNameText(type);
		Description = GetLocalizedBoostDescriptionText(type);
	}

	/// <summary>
	/// Sizes given to the hover effect in EffectSetActive; OpenedPreferableSize is used while the
	/// boost is active.
	/// </summary>
	protected virtual Point ClosedPreferableSize
	{
		get
		{
			return new Point(750, 159);
		}
	}

	protected virtual Point OpenedPreferableSize
	{
		get
		{
			return new Point(750, 278);
		}
	}

	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

	public EZData.Property<string> NameProperty
	{
		get
		{
			return _privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return NameProperty.GetValue();
		}
		set
		{
			NameProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

	public EZData.Property<string> DescriptionProperty
	{
		get
		{
			return _privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return DescriptionProperty.GetValue();
		}
		set
		{
			DescriptionProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();

	public EZData.Property<bool> IsActiveProperty
	{
		get
		{
			return _privateIsActiveProperty;
		}
	}

	public bool IsActive
	{
		get
		{
			return IsActiveProperty.GetValue();
		}
		set
		{
			// Only a real change updates the binding and raises Repositioned, so the per-second
			// refresh of an active boost does not trigger a relayout on each tick.
			if (value != _privateIsActiveProperty.GetValue())
			{
				IsActiveProperty.SetValue(value);
				InvokeRepositioned();
			}
		}
	}

	private readonly EZData.Property<string> _privateActiveBoostDescriptionProperty = new EZData.Property<string>();

	public EZData.Property<string> ActiveBoostDescriptionProperty
	{
		get
		{
			return _privateActiveBoostDescriptionProperty;
		}
	}

	public string ActiveBoostDescription
	{
		get
		{
			return ActiveBoostDescriptionProperty.GetValue();
		}
		set
		{
			ActiveBoostDescriptionProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateActiveBoostRemainingTimeProperty = new EZData.Property<string>();

	public EZData.Property<string> ActiveBoostRemainingTimeProperty
	{
		get
		{
			return _privateActiveBoostRemainingTimeProperty;
		}
	}

	public string ActiveBoostRemainingTime
	{
		get
		{
			return ActiveBoostRemainingTimeProperty.GetValue();
		}
		set
		{
			ActiveBoostRemainingTimeProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<double> _privateTimeSecondsProperty = new EZData.Property<double>();

	public EZData.Property<double> TimeSecondsProperty
	{
		get
		{
			return _privateTimeSecondsProperty;
		}
	}

	public double TimeSeconds
	{
		get
		{
			return TimeSecondsProperty.GetValue();
		}
		set
		{
			// Keeps the formatted countdown text in step with the raw seconds on every assignment.
			ActiveBoostRemainingTime = Helper.SecondsToString(value);
			TimeSecondsProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<double> _privateActiveBoostProgressProperty = new EZData.Property<double>();

	public EZData.Property<double> ActiveBoostProgressProperty
	{
		get
		{
			return _privateActiveBoostProgressProperty;
		}
	}

	public double ActiveBoostProgress
	{
		get
		{
			return ActiveBoostProgressProperty.GetValue();
		}
		set
		{
			ActiveBoostProgressProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<Texture2D> _privateIconTextureProperty = new EZData.Property<Texture2D>();

	public EZData.Property<Texture2D> IconTextureProperty
	{
		get
		{
			return _privateIconTextureProperty;
		}
	}

	public Texture2D IconTexture
	{
		get
		{
			return IconTextureProperty.GetValue();
		}
		set
		{
			IconTextureProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<Texture2D> _privateActiveIconTextureProperty = new EZData.Property<Texture2D>();

	public EZData.Property<Texture2D> ActiveIconTextureProperty
	{
		get
		{
			return _privateActiveIconTextureProperty;
		}
	}

	public Texture2D ActiveIconTexture
	{
		get
		{
			return ActiveIconTextureProperty.GetValue();
		}
		set
		{
			ActiveIconTextureProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateItemCountProperty = new EZData.Property<string>();

	public EZData.Property<string> ItemCountProperty
	{
		get
		{
			return _privateItemCountProperty;
		}
	}

	public string ItemCount
	{
		get
		{
			return ItemCountProperty.GetValue();
		}
		set
		{
			ItemCountProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<bool> _privateItemCountVisibleProperty = new EZData.Property<bool>();

	public EZData.Property<bool> ItemCountVisibleProperty
	{
		get
		{
			return _privateItemCountVisibleProperty;
		}
	}

	public bool ItemCountVisible
	{
		get
		{
			return ItemCountVisibleProperty.GetValue();
		}
		set
		{
			ItemCountVisibleProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<Vector3> _privateArrowPositionProperty = new EZData.Property<Vector3>();

	public EZData.Property<Vector3> ArrowPositionProperty
	{
		get
		{
			return _privateArrowPositionProperty;
		}
	}

	public Vector3 ArrowPosition
	{
		get
		{
			return ArrowPositionProperty.GetValue();
		}
		set
		{
			ArrowPositionProperty.SetValue(value);
		}
	}

	public event ParameterHandler<BoostItem> Repositioned;

	public override Point PreferableSize
	{
		get
		{
			// Passes the active flag to the size controller before the base class computes the
			// size, so active and inactive rows can measure differently.
			_preferableSizeController.SetParameter("isActive", IsActive);
			return base.PreferableSize;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Must run before UpdateItemsCounter, which reads _filler.
		_filler = IoCSetup.Resolve<IBoostItemHelper>();
		UpdateData();
		CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
		BaseManager.PerSecondEvent += PerSecondEventHandler;
		UpdateItemsCounter();
		InitializeEffect();
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
		BaseManager.PerSecondEvent -= PerSecondEventHandler;
	}

	protected virtual void InvokeRepositioned()
	{
		ParameterHandler<BoostItem> parameterHandler = this.Repositioned;
		if (parameterHandler != null)
		{
			parameterHandler(this);
		}
	}

	protected virtual void SetEffectPosition(Point sz)
	{
		// Moves the effect down by half its height; for the opened height of 278 this gives y =
		// -139.
		_effectWidget.transform.localPosition = new Vector3(0f, -sz.Y / 2);
	}

	protected virtual void InitializeEffect()
	{
		_effectWidget = FindAndGetComponent<UIWidget>("Effect");
		// The hover effect starts hidden until OnItemOver.
		EffectSetActive(false);
	}

	public void BoostUpdated()
	{
		UpdateData();
	}

	public virtual void OpenItemShop()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenBoostShop(_type);
	}

	public void OnItemOver()
	{
		EffectSetActive(true);
	}

	public void OnItemOut()
	{
		EffectSetActive(false);
	}

	public virtual void UpdateData()
	{
		// Without a game or a user, nothing is changed.
		if (!(CoreBase.Game == null) && CoreBase.Game.User != null)
		{
			Data.BoostData value;
			if (!CoreBase.Game.User.Boosts.TryGetValue(_type, out value))
			{
				// An absent boost only clears IsActive; description, time and progress keep their
				// last values.
				IsActive = false;
				return;
			}
			IsActive = true;
			if (_contentVisible)
			{
				UpdateActiveBoostImage();
			}
			ActiveBoostDescription = GetLocalizedActiveBoostDescription(value);
			TimeSeconds = value.RemainingTime;
			// Progress is the elapsed share of the boost. Example: 300 seconds left of 1200 gives
			// 1 - 0.25 = 0.75. A total of zero gives 0 instead of dividing by zero.
			ActiveBoostProgress = ((value.TotalTime != 0.0) ? (1.0 - value.RemainingTime / value.TotalTime) : 0.0);
		}
	}

	protected static string GetLocalizedActiveBoostDescription(Data.BoostData boostData)
	{
		// This boost type's description is returned unformatted. Other types get boostData.Value
		// inserted into the localized template, and a missing template yields an empty string.
		if (boostData.Id == BoostType.PracticeInSwordsmenshipUseBoost)
		{
			return (string)Language.Boosts.ActiveBoostsDescription[(int)boostData.Id];
		}
		return (Language.Boosts.ActiveBoostsDescription[(int)boostData.Id] == null) ? string.Empty : string.Format((string)Language.Boosts.ActiveBoostsDescription[(int)boostData.Id], boostData.Value);
	}

	/// <summary>
	/// Loads the base icon from the boost type entry. The active icon comes from the item that
	/// started the boost, or falls back to the base icon when the user has no such boost or that
	/// item is not in the dictionary. Nothing changes if the boost type itself is unknown.
	/// </summary>
	private void UpdateBoostImage()
	{
		BoostTypeInfo value;
		if (!CoreBase.Game.Dictionary.BoostTypes.TryGetValue(_type, out value))
		{
			return;
		}
		string iconPath = value.IconPath;
		SetImage(IconTextureProperty, iconPath, false);
		Data.BoostData value2;
		if (CoreBase.Game.User.Boosts.TryGetValue(_type, out value2))
		{
			DictionaryInfo.Item value3;
			if (CoreBase.Game.Dictionary.Items.TryGetValue(value2.BoostItemId, out value3))
			{
				SetImage(ActiveIconTextureProperty, value3.IconURL, false);
			}
			else
			{
				SetImage(ActiveIconTextureProperty, iconPath, false);
			}
		}
		else
		{
			SetImage(ActiveIconTextureProperty, iconPath, false);
		}
	}

	/// <summary>
	/// Unlike UpdateBoostImage, this leaves the active icon unchanged when either lookup fails.
	/// </summary>
	protected virtual void UpdateActiveBoostImage()
	{
		Data.BoostData value;
		if (CoreBase.Game.User.Boosts.TryGetValue(_type, out value))
		{
			DictionaryInfo.Item value2;
			if (CoreBase.Game.Dictionary.Items.TryGetValue(value.BoostItemId, out value2))
			{
				SetImage(ActiveIconTextureProperty, value2.IconURL, false);
			}
		}
	}

	private void EffectSetActive(bool active)
	{
		// Does nothing until InitializeEffect has found the Effect widget.
		if (!(_effectWidget == null))
		{
			// Resized on every call because IsActive may have changed since the last hover.
			Point point = (IsActive ? OpenedPreferableSize : ClosedPreferableSize);
			_effectWidget.SetDimensions(point.X, point.Y);
			SetEffectPosition(point);
			_effectWidget.enabled = active;
		}
	}

	private void PerSecondEventHandler()
	{
		// Only active boosts are refreshed each second, which keeps the countdown and progress
		// moving; an inactive row waits for BoostUpdated.
		if (IsActive)
		{
			UpdateData();
		}
	}

	private static string GetLocalizedBoostNameText(BoostType boostType)
	{
		JSONNode jSONNode = Language.Boosts.BoostsName[(int)boostType];
		// Falls back to the enum name when the localized name is empty.
		return string.IsNullOrEmpty(jSONNode.Value) ? boostType.ToString() : jSONNode.Value;
	}

	private static string GetLocalizedBoostDescriptionText(BoostType boostType)
	{
		return (string)Language.Boosts.BoostsDescription[(int)boostType];
	}

	private void ItemsChangedHandler(UpdateTypes v1, List<int> v2)
	{
		UpdateItemsCounter();
	}

	private void UpdateItemsCounter()
	{
		long num = 0L;
		// Sums the counts of all owned items whose dictionary entry maps to this boost type; owned
		// items missing from the dictionary are skipped.
		foreach (KeyValuePair<int, Data.ItemData> item in CoreBase.Game.User.Items)
		{
			DictionaryInfo.Item value;
			if (!CoreBase.Game.Dictionary.Items.TryGetValue(item.Key, out value))
			{
				continue;
			}
			BoostType boostType = DataHelper.ItemTypeToBoostType(value);
			if (boostType != _type)
			{
				continue;
			}
			num += item.Value.Count;
		}
		if (num > 0)
		{
			// When the counter is shown, the arrow moves up by 15 to make room; otherwise it sits
			// at y = 0.
			ArrowPosition = new Vector3(329f, -15f);
			ItemCountVisible = true;
		}
		else
		{
			ItemCountVisible = false;
			ArrowPosition = new Vector3(329f, 0f);
		}
		ItemCount = _filler.GetItemCount(num);
	}

	public void SetContentVisible(bool visible)
	{
		if (!(Instance == null))
		{
			if (_content == null)
			{
				// Looked up once and cached; if no Caption child exists, later calls look again
				// and do nothing.
				_content = Find("Caption");
			}
			if (!(_content == null))
			{
				_content.gameObject.SetActive(visible);
				_contentVisible = visible;
				if (_contentVisible)
				{
					// Icons are loaded only when the content becomes visible.
					UpdateBoostImage();
					UpdateActiveBoostImage();
				}
			}
		}
	}
}
