/*
 * Abstract panel that lists speedup items for one running timer and lets the player use or buy
 * them. Derived panels supply the remaining time, the block shown above the list and the server
 * call made when an item is used. CreateControls builds the background, speedup block and scroll,
 * fills the list with pooled ResourceItem rows, starts a once-per-second check of the suitable
 * item, adds the massive-speedup blocks, and subscribes to frame updates and server errors; Clean
 * undoes these subscriptions and returns the rows to the pool. ShowMassiveSpeedupBlock narrows the
 * list to one row with a count slider and stores a cancel action that Back or a cancel button runs
 * to restore it. Every frame the panel closes itself once the remaining time reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Braredex.Vikings.Server.API;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public abstract class SpeedupPanel: CaptionPanel
{
	/// <summary>
	/// Parent of the speedup block and the scroll; derived AddSpeedupBlock implementations add
	/// their block to it, so it must exist before that call.
	/// </summary>
	protected DynamicControl _background;
	protected Scroll _scroll;
	private bool _isBack;
	private HintControl _hint;
	/// <summary>
	/// Item placed first by GetSpeedupList; CheckSuitableItem compares it with a freshly computed
	/// suitable item to decide whether the marks need refreshing.
	/// </summary>
	protected DictionaryInfo.Item _lastSuitableItem;
	protected ISpeedupPanelHelper _helper;
	protected SpeedupPanelHelper _hintHelper;

	/// <summary>
	/// Rows added by FillList, in list order; the index given to each row's hint registration is
	/// its position here, which HintClick reads back.
	/// </summary>
	List<ResourceItem> _items = new List<ResourceItem>();

	protected MassiveSpeedupBlock _massiveSpeedupBlock;
	protected MassiveSpeedupButtonsBlock _massiveSpeedupButtonsBlock;
	protected SpeedupBlock _speedupBlock;
	/// <summary>
	/// Set by ErrorHandler and never cleared here; while true, the panel stays open at zero
	/// remaining time as long as an AlertDialog is the active panel.
	/// </summary>
	bool _isCouldNotUpdateAllianceCityAddItems = false;
	protected ItemType ItemType = ItemType.Speedup;
	/// <summary>
	/// False while a massive-speedup block is open, so Back runs the cancel action instead of the
	/// base behaviour; the cancel action sets it back to true.
	/// </summary>
	bool _useNativeBack = false;

	/// <summary>
	/// Called by derived panels after the server reports a successful speedup; it only refreshes
	/// buy visibility and suitable marks, it does not rebuild the rows.
	/// </summary>
	protected void UpdateScroll()
	{
		UpdateSuitable();
	}
	
	/// <summary>
	/// Seconds left on the timer; zero makes OnTimeRemainingUpdate close the panel and is also used
	/// to pick the suitable item.
	/// </summary>
	protected abstract double RemainingTime { get; }

	protected abstract SpeedupBlock AddSpeedupBlock();

	/// <summary>
	/// Receives both single-row clicks and massive-speedup Use/BuyAndUse clicks.
	/// </summary>
	protected abstract void UseClickHandler(BaseItem.UseItemData data);

	/// <summary>
	/// Order matters: helpers are resolved before the spacing calls, _background exists before
	/// AddSpeedupBlock, _hint needs the scroll instance, and FillList needs _hint for bonus
	/// registration. FillList starts by cleaning the scroll's children, so the massive blocks are
	/// added after it.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();

		PanelManager.Instance.FrameUpdate += OnTimeRemainingUpdate;
		
		_helper = IoCSetup.Resolve<ISpeedupPanelHelper>();
		_hintHelper = IoCSetup.Resolve<SpeedupPanelHelper>();
		_helper.BeforeBackgroundSpacing(this);
		
		_background = new BackgroundControl();
		AddChild(_background);

		_helper.BackgroundTopSpacing(_background);
		
		_speedupBlock = AddSpeedupBlock();

		_scroll = new Scroll();
		_background.AddChild(_scroll);
		_helper.AfterScrollSpacing(_background);

		Caption = Language.SpeedUpProcess_Dialog.Win_Name;
		_hint = new HintControl(_scroll.Instance);
		FillList();
		// Starts a loop that reschedules itself every second until the panel is cleaning or the
		// game is not started.
		CheckSuitableItem();

		AddMassiveSpeedupBlock();

		CoreBase.Server.Error.Error += ErrorHandler;
	}

	/// <summary>
	/// Does nothing for a null item, or when the target has no UIListBox ancestor.
	/// </summary>
	public void ShowMassiveSpeedupBlock(GameObject target, DictionaryInfo.Item itemData, MassiveActionConst.Mode mode)
	{
		if (itemData == null)
		{
			return;
		}

		// Only minute items switch the price mode (gold if they can only be bought for gold, else
		// shillings); other item types keep the mode from the previous call.
		if (itemData.Type == ItemType.Minute)
		{
			_massiveSpeedupBlock.PriceMode = itemData.IsBuyableOnlyForGold ? MassiveActionConst.PriceMode.Gold : MassiveActionConst.PriceMode.Shilling;
			_massiveSpeedupButtonsBlock.PriceMode = _massiveSpeedupBlock.PriceMode;
		}

		UIListBox listBox = NGUITools.FindInParents<UIListBox>(GetControlRoot(target.transform).transform);
		if (listBox != null)
		{
			listBox.AllowAnyScrollPosition = true;

			UIRect targetNguiItem = GetControlRoot(target.transform).GetComponent<UIRect>();
			// Converts the list box's top corner from viewport space to panel units, then scrolls
			// so the target row lines up with it. Example: viewport y 0.8, screen height 1000,
			// scale 1 gives -200; a target at local y -350 with scroll 100 gives -250, so distance
			// is 50 and the list scrolls to 150.
			Vector3 bottomRightOfListBox = Ngui.Camera.WorldToViewportPoint(listBox.worldCorners[1]);
			float worldYCoordinateOfAvailableSpace = Screen.height * (bottomRightOfListBox.y - 1) / PanelManager.Instance.Scale;
			Vector3 localTargetCoords = PanelManager.Instance.PanelsRoot.InverseTransformPoint(targetNguiItem.transform.position);
			float globalTargetCoords = localTargetCoords.y + listBox.ScrollAbsolutePosition;
			int distance = (int)(worldYCoordinateOfAvailableSpace - globalTargetCoords);
			listBox.ScrollToPosition(listBox.ScrollAbsolutePosition + distance);

			// Scroll position to return to on cancel, clamped to the list's maximum.
			int initPosition = Mathf.Min(listBox.ScrollAbsolutePosition, listBox.MaxScrollPosition);

			// This list is captured by the cancel action, which re-enables exactly these rows.
			List<ResourceItem> controls = _scroll.GetChilds<ResourceItem>();
			foreach (ResourceItem control in controls)
			{
				// Every row except the target is hidden; the target stays visible but its own
				// buttons are disabled.
				if (control.UIWidget.gameObject != targetNguiItem.gameObject)
				{
					control.UIWidget.gameObject.SetActive(false);
				}
				else
				{
					control.ControlsDisabled = true;
				}
			}

			_massiveSpeedupBlock.ResetData();

			//yOffset position
			Vector3 localPosition = _massiveSpeedupBlock.UIWidget.transform.localPosition;
			// Places the slider block directly below the target row, shifted by the scroll offset
			// so it sits under the row inside the scrolled content.
			localPosition.y = -((UIWidget)targetNguiItem).height - listBox.ScrollAbsolutePosition;
			_massiveSpeedupBlock.UIWidget.transform.localPosition = localPosition;

			_massiveSpeedupBlock.MassiveSpeedupBlockVisible = true;
			_massiveSpeedupBlock.Mode = mode;
			_massiveSpeedupBlock.Item = itemData;
			_massiveSpeedupBlock.SpeedupBlock = _speedupBlock;
			_massiveSpeedupBlock.UpdateData();

			_massiveSpeedupButtonsBlock.MassiveSpeedupButtonsVisible = true;
			_massiveSpeedupButtonsBlock.Mode = mode;
			_massiveSpeedupButtonsBlock.UpdateData();
			if (_hint != null)
			{
				_hint.Hide();
			}

			//bottom anchor position
			localPosition = _massiveSpeedupButtonsBlock.UIWidget.transform.position;
			localPosition.y = listBox.worldCorners[0].y;
			_massiveSpeedupButtonsBlock.UIWidget.transform.position = localPosition;

			localPosition = _massiveSpeedupButtonsBlock.UIWidget.transform.localPosition;
			localPosition.y -= listBox.ScrollAbsolutePosition;
			_massiveSpeedupButtonsBlock.UIWidget.transform.localPosition = localPosition;

			// The background shrinks by the buttons block height one frame later; the cancel
			// action adds the same height back.
			Transform backgroundControl = UIPanel.gameObject.transform.Find("BackgroundControl");
			if (backgroundControl != null)
			{
				Helper.Wait1Frame(() =>
				{
					UIWidget backgroundControlWidget = backgroundControl.gameObject.GetComponent<UIWidget>();
					backgroundControlWidget.height -= _massiveSpeedupButtonsBlock.UIWidget.height;
				});
			}

			listBox.LockScroll = true;

			// Removes the previous cancel action so repeated opens do not stack handlers on the
			// cancel events.
			if (_cancelAction != null)
			{
				_massiveSpeedupButtonsBlock.OnCancel -= _cancelAction;
				_massiveSpeedupBlock.OnCancel -= _cancelAction;
			}

			// Restores the list only while time remains and the block is visible; if the panel has
			// no UIPanel, it only switches Back back to native behaviour.
			_cancelAction = () =>
			{
				if (RemainingTime > 0 && _massiveSpeedupBlock.MassiveSpeedupBlockVisible)
				{
					if (UIPanel != null)
					{
						listBox.AllowAnyScrollPosition = false;
						foreach (ResourceItem control in controls)
						{
							control.UIWidget.gameObject.SetActive(true);
							control.ControlsDisabled = false;
						}

						_massiveSpeedupBlock.MassiveSpeedupBlockVisible = false;
						_massiveSpeedupButtonsBlock.MassiveSpeedupButtonsVisible = false;
					
						listBox.LockScroll = false;

						backgroundControl = UIPanel.gameObject.transform.Find("BackgroundControl");
						if (backgroundControl != null)
						{
							UIWidget backgroundControlWidget = backgroundControl.gameObject.GetComponent<UIWidget>();
							backgroundControlWidget.height += _massiveSpeedupButtonsBlock.UIWidget.height;
						}

						listBox.ScrollToPosition(initPosition);
					}
					_useNativeBack = true;
				}
			};
			_massiveSpeedupButtonsBlock.OnCancel += _cancelAction;
			_massiveSpeedupBlock.OnCancel += _cancelAction;
			// Until the cancel action runs, Back closes the massive block instead of the panel.
			_useNativeBack = false;
		}
	}

	/// <summary>
	/// Looks the id up in the item dictionary; an unknown id does nothing.
	/// </summary>
	public void ShowMassiveSpeedupBlock(GameObject target, int itemId, MassiveActionConst.Mode mode)
	{
		DictionaryInfo.Item allItemsListItemId;
		CoreBase.Game.Dictionary.Items.TryGetValue(itemId, out allItemsListItemId);
		if (allItemsListItemId != null)
		{
			ShowMassiveSpeedupBlock(target, allItemsListItemId, mode);
		}
	}

	private UnityAction _cancelAction;
	
	/// <summary>
	/// The first Back while a massive block is open runs the cancel action, detaches it and reports
	/// the press as handled; later presses go to the base panel.
	/// </summary>
	public override bool Back()
	{
		if (!_useNativeBack && _cancelAction != null)
		{
			_cancelAction();
			_massiveSpeedupButtonsBlock.OnCancel -= _cancelAction;
			_massiveSpeedupBlock.OnCancel -= _cancelAction;
			_cancelAction = null;
			return true;
		}
		else
		{
			return base.Back();
		}
	}

	/// <summary>
	/// Use and BuyAndUse differ only in the boolean passed to UseItemData; both ignore a slider
	/// count of zero and pass the selected count as an int.
	/// </summary>
	protected virtual void AddMassiveSpeedupBlock()
	{
		_massiveSpeedupBlock = new MassiveSpeedupBlock();
		_scroll.AddChild(_massiveSpeedupBlock);

		_massiveSpeedupButtonsBlock = new MassiveSpeedupButtonsBlock();
		_scroll.AddChild(_massiveSpeedupButtonsBlock);

		_massiveSpeedupButtonsBlock.OnUse += () =>
		{
			if (_massiveSpeedupBlock.Slider.SelectedCount > 0)
			{
				BaseItem.UseItemData data = new BaseItem.UseItemData(_massiveSpeedupBlock.Item, false, (int)_massiveSpeedupBlock.Slider.SelectedCount);
				UseClickHandler(data);
			}
		};
		_massiveSpeedupButtonsBlock.OnBuyAndUse += () =>
		{
			if (_massiveSpeedupBlock.Slider.SelectedCount > 0)
			{
				BaseItem.UseItemData data = new BaseItem.UseItemData(_massiveSpeedupBlock.Item, true, (int)_massiveSpeedupBlock.Slider.SelectedCount);
				UseClickHandler(data);
			}
		};
	}

	/// <summary>
	/// Walks up from t itself and returns the first object carrying NguiItemDataContext; the
	/// topmost transform is never checked, so the result is null if only the root has it.
	/// </summary>
	protected GameObject GetControlRoot(Transform t)
	{
		while (t.parent != null)
		{
			if (t.GetComponent<NguiItemDataContext>() != null)
			{
				return t.gameObject;
			}
			else
			{
				t = t.parent;
			}
		}
		return null;
	}

	/// <summary>
	/// Global event handlers are removed first so no frame or error callback reaches a panel that
	/// is being torn down; rows go back to the pool before base.Clean.
	/// </summary>
	public override void Clean()
	{
		CoreBase.Server.Error.Error -= ErrorHandler;
		PanelManager.Instance.FrameUpdate -= OnTimeRemainingUpdate;
		if (_hint != null)
		{
			_hint.Clean();
			_hint = null;
		}

		SaveItemsToPool();
		base.Clean();
	}

	/// <summary>
	/// Rows whose item is not buyable lose their buy button and price; only the row whose item is
	/// the same object as the suitable item is selected and marked, so a null suitable item leaves
	/// none marked.
	/// </summary>
	protected virtual void UpdateSuitable()
	{
		List<ResourceItem> items = _scroll.GetChilds<ResourceItem>();
		DictionaryInfo.Item item = GetSuitableItem();
		foreach (ResourceItem resourceItem in items)
		{
			if (!IsBuyable(resourceItem.Item))
			{
				resourceItem.BuyAndUseButtonVisible = false;
				resourceItem.PriceVisible = false;
			}
			
			if (resourceItem.Item == item)
			{
				resourceItem.Selected = true;
				resourceItem.SuitableMarkVisible = true;
			}
			else
			{
				resourceItem.Selected = false;
				resourceItem.SuitableMarkVisible = false;
			}
		}
	}

	/// <summary>
	/// Uses the same filter as GetSpeedupList and returns whatever FindSuitableItem picked; the
	/// SortId sort only orders the remaining items, which do not change the result.
	/// </summary>
	private DictionaryInfo.Item GetSuitableItem()
	{
		List<DictionaryInfo.Item> itemList = new List<DictionaryInfo.Item>();
		foreach (KeyValuePair<int, DictionaryInfo.Item> pair in CoreBase.Game.Dictionary.Items)
		{
			if (pair.Value.Type != ItemType)
			{
				continue;
			}

			// Items that cannot be bought stay in the list only while the user already owns them.
			if (!IsBuyable(pair.Value) && !CoreBase.Game.User.Items.ContainsKey(pair.Value.Id))
			{
				continue;
			}
			itemList.Add(pair.Value);
		}
		if (itemList.Count == 0)
		{
			return null;
		}
		DictionaryInfo.Item suitable = DataHelper.FindSuitableItem(itemList, RemainingTime);
		itemList.Remove(suitable);
		itemList.Sort((def1, def2) => def1.SortId - def2.SortId);
		List<DictionaryInfo.Item> sortedList = new List<DictionaryInfo.Item>();
		sortedList.Add(suitable);
		sortedList.AddRange(itemList);
		return sortedList.Count > 0 ? sortedList[0] : null;
	}

	/// <summary>
	/// Rows are taken from the pool when possible and rebuilt otherwise; only the first row starts
	/// selected, and updates stay locked until all rows are added, after which the scroll returns
	/// to the top.
	/// </summary>
	protected virtual void FillList()
	{
		LockUpdate(true);
		SaveItemsToPool();

		List<DictionaryInfo.Item> itemList = GetSpeedupList();
		bool selected = true;
		foreach (DictionaryInfo.Item item in itemList)
		{
			ResourceItem control = PoolManager.Instance.GetControl<ResourceItem>();
			if (control == null)
			{
				control = CreateItemBlock(item);
			}
			control.SetItem(item);

			control.Selected = selected;
			control.UseClick += UseClickHandler;
			_scroll.AddChild(control);
			_helper.ListItemSpacing(_scroll);
			_items.Add(control);
			selected = false;

			// The last argument is this row's index in _items, later read back by HintClick
			// through the hint's active target id.
			control.CompetitionBonus.Register(
				_hint, 
				_scroll, 
				HintClick,
				null,
				5f,
				_items.Count - 1);
		}
		LockUpdate(false);
		_scroll.Update();
		_scroll.ScrollToPosition(0);
	}


	protected virtual ResourceItem CreateItemBlock(DictionaryInfo.Item item)
	{
		return IoCSetup.Resolve<ResourceItem>();
	}

	/// <summary>
	/// Every item except deprecated ones counts as buyable.
	/// </summary>
	protected virtual bool IsBuyable(
		DictionaryInfo.Item item
		)
	{
		return item.AccessType != ItemAccessTypes.Deprecated;
	}

	/// <summary>
	/// The language string is a format with one placeholder; the argument first closes the opening
	/// NGUI color tag, then shows the hovered row's bonus value in a second color.
	/// </summary>
	void HintClick()
	{
		PanelData panelData = new PanelData();
		panelData.Set("offset", _hintHelper.GetHintOffset());
		panelData.Set("text", string.Format(
			"[FFE49C]" +
			Language.Common.SpeedUpOn,
			"[-]" + 
			"[FEDF03]" + _items[_hint.ActiveTarget.Id].CompetitionBonusValue + "[-]"));
		_hint.SetData(panelData);
	}

	void SaveItemsToPool()
	{
		_scroll.AddChildsToPool<BaseItem>();
		_scroll.CleanChilds();
	}



	/// <summary>
	/// Puts the suitable item first, then items worth no more than it in descending value, then
	/// larger items, also descending. Example: values 60, 15, 5 and 480 with 15 suitable give the
	/// order 15, 5, 480, 60.
	/// </summary>
	protected virtual List<DictionaryInfo.Item> GetSpeedupList()
	{
		List<DictionaryInfo.Item> itemList = new List<DictionaryInfo.Item>();
		foreach (KeyValuePair<int, DictionaryInfo.Item> pair in CoreBase.Game.Dictionary.Items)
		{
			if (pair.Value.Type != ItemType)
			{
				continue;
			}

			if (!IsBuyable(pair.Value) && !CoreBase.Game.User.Items.ContainsKey(pair.Value.Id))
			{
				continue;
			}

			itemList.Add(pair.Value);
		}
		List<DictionaryInfo.Item> sortedItemList = new List<DictionaryInfo.Item>();
		if(itemList.Count == 0)
		{
			return sortedItemList;
		}
		DictionaryInfo.Item suitable = DataHelper.FindSuitableItem(itemList, RemainingTime);
		itemList.Remove(suitable);
		itemList.Sort((def1, def2) => def2.Value - def1.Value);
		List<DictionaryInfo.Item> itemListDownSortActual = new List<DictionaryInfo.Item>();
		// Recorded for CheckSuitableItem to compare against later.
		_lastSuitableItem = suitable;
		for (int i = 0; i < itemList.Count; i++)
		{
			if (itemList[i].Value > suitable.Value) {
				itemListDownSortActual.Add(itemList[i]);
				// Removing the element shifts the rest down, so the index is stepped back to avoid
				// skipping the next item.
				itemList.Remove(itemList[i]); i--;
			}
		}
		itemListDownSortActual.Sort((def1, def2) => def2.Value - def1.Value);
		itemList.AddRange(itemListDownSortActual);

		sortedItemList.Add(suitable);
		sortedItemList.AddRange(itemList);
		return sortedItemList;
	}

	/// <summary>
	/// Once a second, refreshes the marks whenever the current suitable item differs from the one
	/// placed first when the list was filled.
	/// </summary>
	void CheckSuitableItem()
	{
		if (IsCleaning)
		{
			return;
		}
		if (!CoreBase.Game.IsStarted)
		{
			return;
		}
		if (_lastSuitableItem != GetSuitableItem())
		{
			UpdateSuitable();
		}
		Helper.Wait(1f, CheckSuitableItem);
	}

	/// <summary>
	/// Runs every frame and closes the panel, along with its modal, when the remaining time is
	/// approximately zero.
	/// </summary>
	protected void OnTimeRemainingUpdate()
	{
		if (IsCleaning)
		{
			return;
		}
		if (!CoreBase.Game.IsStarted)
		{
			return;
		}

		if (!Helper.Approximately(RemainingTime, 0f))
		{
			return;
		}
		// After a flagged server error, the close is held back while an AlertDialog is the active
		// panel.
		if(_isCouldNotUpdateAllianceCityAddItems && PanelManager.Instance.ActivePanel is AlertDialog)
		{
			return;
		}
		PanelManager.CloseWithModal(this);
	}
	

	/// <summary>
	/// Only error codes 1119 and 1117 set the flag; all other errors are ignored here.
	/// </summary>
	void ErrorHandler(int error)
	{
		if ((error != 1119) &&
			(error != 1117))
		{
			return;
		}
		_isCouldNotUpdateAllianceCityAddItems = true;
	}
}
