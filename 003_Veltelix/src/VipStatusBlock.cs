/*
 * Shows the player's VIP state: a window caption, an active or inactive label with the remaining
 * time, a level bonus caption and a table of boost tiles for the current VIP level. CreateControls
 * sets the fixed labels, calls UpdateBlock to read the user's VIP status, and builds the tiles.
 * FrameUpdate then rebuilds the caption every frame from the label that UpdateBlock stored, so the
 * countdown stays current. OnActivateClick opens the store panel narrowed to paid VIP account
 * items for the current city.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using UnityEngine;

public class VipStatusBlock : VipAccountBaseBlock
{
	/// <summary>
	/// Bare Active or Inactive label without the timer. The shown caption is rebuilt from it, so
	/// the time is never appended twice.
	/// </summary>
	private string _vipCaptionText;

	/// <summary>
	/// Last formatted remaining time, overwritten on each update.
	/// </summary>
	private string _timerText;

	private readonly EZData.Property<string> _privateCaptionTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateBonusCaptionTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateVipCaptionTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateVipStateTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateActivationButtonLabelTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateTimerTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateProlongBtnCaptionProperty = new EZData.Property<string>();

	/// <summary>
	/// Tiles made by CreateItems and added as children, kept in creation order.
	/// </summary>
	private readonly List<VipDetailCharacteristicItemTile> _items;

	public EZData.Property<string> CaptionTextProperty
	{
		get
		{
			return _privateCaptionTextProperty;
		}
	}

	public string CaptionText
	{
		get
		{
			return CaptionTextProperty.GetValue();
		}
		set
		{
			CaptionTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> BonusCaptionTextProperty
	{
		get
		{
			return _privateBonusCaptionTextProperty;
		}
	}

	public string BonusCaptionText
	{
		get
		{
			return BonusCaptionTextProperty.GetValue();
		}
		set
		{
			BonusCaptionTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> VipCaptionTextProperty
	{
		get
		{
			return _privateVipCaptionTextProperty;
		}
	}

	public string VipCaptionText
	{
		get
		{
			return VipCaptionTextProperty.GetValue();
		}
		set
		{
			VipCaptionTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> VipStateTextProperty
	{
		get
		{
			return _privateVipStateTextProperty;
		}
	}

	public string VipStateText
	{
		get
		{
			return VipStateTextProperty.GetValue();
		}
		set
		{
			VipStateTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ActivationButtonLabelTextProperty
	{
		get
		{
			return _privateActivationButtonLabelTextProperty;
		}
	}

	public string ActivationButtonLabelText
	{
		get
		{
			return ActivationButtonLabelTextProperty.GetValue();
		}
		set
		{
			ActivationButtonLabelTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TimerTextProperty
	{
		get
		{
			return _privateTimerTextProperty;
		}
	}

	public string TimerText
	{
		get
		{
			return TimerTextProperty.GetValue();
		}
		set
		{
			TimerTextProperty.SetValue(value);
		}
	}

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
			IsActiveProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ProlongBtnCaptionProperty
	{
		get
		{
			return _privateProlongBtnCaptionProperty;
		}
	}

	public string ProlongBtnCaption
	{
		get
		{
			return ProlongBtnCaptionProperty.GetValue();
		}
		set
		{
			ProlongBtnCaptionProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Child content for this block goes under the child found by the name Table.
	/// </summary>
	public override Transform ContentTransform
	{
		get
		{
			return Find("Table");
		}
	}

	public VipStatusBlock()
		: base("BuyVipAccount/StatusBlock")
	{
		_items = new List<VipDetailCharacteristicItemTile>();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CaptionText = Language.Vip_Dialog.Win_Name;
		UpdateBlock();
		ActivationButtonLabelText = Language.Common.Activate;
		ProlongBtnCaption = Language.Vip_Dialog.Prolongate;
		// Tiles are built only when the dictionary has a VIP level with the user's status id;
		// otherwise the table stays empty.
		if (CoreBase.Game.Dictionary.VipLevels.ContainsKey(CoreBase.Game.User.VipStatusData.Id))
		{
			CreateItems(CoreBase.Game.Dictionary.VipLevels[CoreBase.Game.User.VipStatusData.Id].Boosts);
		}
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// Resetting to the stored label first stops the timer from piling up on the caption frame
		// after frame.
		VipCaptionText = _vipCaptionText;
		// Each link from the game down to the status data is checked before it is read. When the
		// status is inactive the caption stays as the bare label.
		if (IsActive && !(CoreBase.Game == null) && CoreBase.Game.User != null && CoreBase.Game.User.VipStatusData != null)
		{
			_timerText = Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime, " ");
			VipCaptionText = VipCaptionText + " " + _timerText;
		}
	}

	protected virtual string GetVipItemsPanelCaption()
	{
		return Language.Items_Store_Dialog.WindowName;
	}

	public void OnActivateClick()
	{
		// The store panel reads these keys to filter by item type and group, and to set its
		// caption and city.
		PanelData panelData = new PanelData();
		panelData.Set("itemType", ItemType.VipAccount);
		panelData.Set("itemGroup", ItemGroup.PaidItems);
		panelData.Set("captionName", GetVipItemsPanelCaption());
		panelData.Set("cityId", CoreBase.Game.User.CurrentCityId);
		PanelManager.Instance.OpenPanel(typeof(VipItemsPanel), panelData);
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
	}

	private void CreateItems(Dictionary<BoostType, VipLevelBoostData> boosts)
	{
		// num counts only the tiles actually created, so the row shading follows the shown rows.
		int num = 0;
		foreach (KeyValuePair<BoostType, VipLevelBoostData> boost in boosts)
		{
			// A jewelry or rune instant boost is skipped when the boost at the next enum value is
			// of the same kind. A run of such boosts therefore shows only its last entry. For
			// example, if keys 7 and 8 are both jewelry instant boosts, 7 is skipped and 8 gets a
			// tile.
			bool flag = boost.Value.IsJewelryInstantBoost && boosts.ContainsKey(boost.Key + 1) && boosts[boost.Key + 1].IsJewelryInstantBoost;
			flag |= (boost.Value.IsRuneInstantBoost && boosts.ContainsKey(boost.Key + 1) && boosts[boost.Key + 1].IsRuneInstantBoost);
			if (!flag)
			{
				VipLevelBoostData data = boost.Value;
				// IsDark is true when num is odd, so row 0 is light, row 1 dark, row 2 light.
				VipDetailCharacteristicItemTile item = new VipDetailCharacteristicItemTile("BuyVipAccount/CharacteristicItem", data)
				{
					IsDark = ((double)num % 2.0 > 0.0),
					IsLast = (num == boosts.Count - 1)
				};
				_items.Add(item);
				this.AddChild(item);
				num++;
			}
		}
	}

	public override void UpdateBlock()
	{
		// Reads VipStatus and VipStatusData from the user without null checks, so both must be
		// present when this runs.
		_vipCaptionText = ((CoreBase.Game.User.VipStatus == VipStatusType.Active) ? Language.Vip_Dialog.Active : Language.Vip_Dialog.Inactive);
		IsActive = (CoreBase.Game.User.VipStatus == VipStatusType.Active);
		// The VIP level id is the single format argument of the bonus caption.
		BonusCaptionText = string.Format(Language.Vip_Dialog.BonusesOfNLevel, CoreBase.Game.User.VipStatusData.Id);
		_timerText = Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime, " ");
		// The timer is appended only while active, the same rule FrameUpdate follows.
		VipCaptionText = _vipCaptionText + (IsActive ? (" " + _timerText) : string.Empty);
	}
}
