/*
 * Speedup row paid from alliance resources, with its own mass buy-and-use entry that passes the
 * whole item, not just its id. If the item is not a faction point or war chest faction point and
 * the row sits in a SpeedupPanel, the id-based overload shows the panel. Otherwise the row clears
 * long-tap state, stops the parent list box from scrolling and asks the speedup panel to show its
 * mass block.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;
using UnityEngine;

public class AllianceSpeedupGoldItem : ResourceItem
{
	public AllianceSpeedupGoldItem()
		: base("GameItem")
	{
	}

	public virtual void MassiveBuyAndUse(object sender)
	{
		System.Action showMassivePanelAction = () => ShowMassivePanel(sender, Item, MassiveActionConst.Mode.BuyAndUse, MassiveBuyAndUseHandler);

		if (this.ActionValidator != null)
		{
			// The money, boost reactivation and points-for-set checks run left to right and stop
			// at the first failure; the validator's verdict is checked first when a validator
			// exists.
			this.ActionValidator.ValidateBuyAndUse(this.Item, b => { if (b && CheckUserMoney() && CheckBoostReactivate(Item, showMassivePanelAction) && CheckPointsForSet()) { showMassivePanelAction(); } });
		}
		else if (CheckUserMoney() && CheckBoostReactivate(Item, showMassivePanelAction) && CheckPointsForSet())
		{
			showMassivePanelAction();
		}
	}

	protected void ShowMassivePanel(object target, DictionaryInfo.Item item, MassiveActionConst.Mode mode, UnityEngine.Events.UnityAction<UseItemData> massiveAction)
	{
		// The type test reads the Item property, while the other branch passes the item parameter.
		if (Item.Type != ItemType.FactionPoint && Item.Type != ItemType.WarChestFactionPoint && ParentPanel is SpeedupPanel)
		{
			ShowMassivePanel(target, Item.Id, mode, massiveAction);
		}
		else
		{
			StartLongTapClearingCoroutine();
			var parentListBox = NGUITools.FindInParents<UIListBox>(this.UIWidget.transform);
			if (parentListBox != null) parentListBox.StopScroll();
			(ParentPanel as SpeedupPanel).ShowMassiveSpeedupBlock(target as GameObject, item, mode);
		}
	}
}
