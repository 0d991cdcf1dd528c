/*
 * Shows the daily-bonus chest. While the bonus timer runs it displays a countdown; once the timer
 * reaches zero it asks the server for the bonus, then animates the received presents into a row.
 * Bonus data is refreshed through DailyBonusUpdated, and DailyBonusAdded delivers the presents.
 * The presents are reordered so unit rewards sit at the ends or in the middle, then a coroutine
 * reveals them one by one. Clean must run to drop the event subscriptions, the coroutine and the
 * hint.
 */
using System.Collections;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ChestBlock : DynamicControl
{
	/// <summary>
	/// The values stored in PrizeState; it starts at 0 until CheckState first runs.
	/// </summary>
	protected enum State
	{
		Undefined = 0,
		PrizeState = 1,
		WaitState = 2
	}

	private DailyBonusData _dailyBonusData;

	private DailyBonusPresentData _dailyBonusPresentData;

	private readonly EZData.Property<Texture2D> _privatePrizeIconProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<string> _privatePrizeCountProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privatePrizeStateProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateTimeProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privatePrizeEnabledProperty = new EZData.Property<bool>();

	/// <summary>
	/// True while UpdateTime is subscribed to the chest tick, so it is never added twice.
	/// </summary>
	private bool _updating;

	private Transform _contentTransform;

	private IEnumerator _animateItemsCoroutine;

	private HintControl _hint;

	public EZData.Property<Texture2D> PrizeIconProperty
	{
		get
		{
			return _privatePrizeIconProperty;
		}
	}

	public Texture2D PrizeIcon
	{
		get
		{
			return PrizeIconProperty.GetValue();
		}
		set
		{
			PrizeIconProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PrizeCountProperty
	{
		get
		{
			return _privatePrizeCountProperty;
		}
	}

	public string PrizeCount
	{
		get
		{
			return PrizeCountProperty.GetValue();
		}
		set
		{
			PrizeCountProperty.SetValue(value);
		}
	}

	public EZData.Property<int> PrizeStateProperty
	{
		get
		{
			return _privatePrizeStateProperty;
		}
	}

	public int PrizeState
	{
		get
		{
			return PrizeStateProperty.GetValue();
		}
		set
		{
			PrizeStateProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TimeProperty
	{
		get
		{
			return _privateTimeProperty;
		}
	}

	public string Time
	{
		get
		{
			return TimeProperty.GetValue();
		}
		set
		{
			TimeProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> PrizeEnabledProperty
	{
		get
		{
			return _privatePrizeEnabledProperty;
		}
	}

	public bool PrizeEnabled
	{
		get
		{
			return PrizeEnabledProperty.GetValue();
		}
		set
		{
			PrizeEnabledProperty.SetValue(value);
		}
	}

	public override Transform ContentTransform
	{
		get
		{
			return _contentTransform ?? (_contentTransform = Find("PrizeState/content"));
		}
	}

	public ChestBlock()
		: base("ChestPanel/ChestPanel")
	{
	}

	public override void Clean()
	{
		base.Clean();
		Ngui.gui.Common.ChestUpdate -= UpdateTime;
		CoreBase.Game.DailyBonusManager.DailyBonusUpdated -= DailyBonusAddHandler;
		CoreBase.Game.DailyBonusManager.DailyBonusAdded -= DailyBonusAddedHandler;
		if (_animateItemsCoroutine != null)
		{
			// Stops the reveal only if it is still running, because AnimateItems clears this field
			// when it finishes.
			CoreBase.Game.StopCoroutine(_animateItemsCoroutine);
		}
		if (_hint != null)
		{
			_hint.Clean();
			_hint = null;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		SetupParticlesSpeed();
		_dailyBonusData = CoreBase.Game.DailyBonusManager.DailyBonus;
		CoreBase.Game.DailyBonusManager.DailyBonusUpdated += DailyBonusAddHandler;
		CoreBase.Game.DailyBonusManager.DailyBonusAdded += DailyBonusAddedHandler;
		CheckState();
	}

	private void DailyBonusAddHandler(DailyBonusData data)
	{
		_dailyBonusData = data;
	}

	private void DailyBonusAddedHandler(DailyBonusPresentData data)
	{
		// Only the first batch of presents is shown; later DailyBonusAdded events are ignored for
		// the lifetime of this control.
		if (_dailyBonusPresentData != null)
		{
			return;
		}
		_dailyBonusPresentData = data;
		CoreBase.Game.StartCoroutine(_animateItemsCoroutine = AnimateItems());
	}

	protected virtual void AddItemsSpacing(DynamicControl layout, int index, int count)
	{
	}

	protected virtual IEnumerator AnimateItems()
	{
		HorizontalLayout layout = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
		AddChild(layout);
		// One hint is shared by every item in the row and is released in Clean.
		_hint = IoCSetup.Resolve<HintControl>(layout.Instance);
		List<PresentData> presentDatas = GetSortedPresents();
		List<ChestPresentItem> items = new List<ChestPresentItem>(presentDatas.Count);
		for (int i = 0; i < presentDatas.Count; i++)
		{
			ChestPresentItem child = IoCSetup.Resolve<ChestPresentItem>(presentDatas[i], _hint);
			layout.AddChild(child);
			items.Add(child);
			AddItemsSpacing(layout, i, presentDatas.Count);
		}
		// Lays out the new row, then waits one frame before starting the reveal.
		ParentPanel.Update();
		yield return null;
		// Reveals items at 0.45 s intervals: with four items the effects start at about 0, 0.45,
		// 0.9 and 1.35 s after that frame.
		for (int j = 0; j < items.Count; j++)
		{
			SoundManager.Instance.PlaySoundByName("trophy", string.Empty, null);
			items[j].EnableEffect();
			yield return new WaitForSeconds(0.45f);
		}
		_animateItemsCoroutine = null;
	}

	/// <summary>
	/// Moves unit rewards on a copy of the list. With two units, the first goes to the front and
	/// the second to the back, so [U1, U2, A] becomes [U1, A, U2]. With one unit, it goes to index
	/// (count + 1) / 2 - 1, for example 2 of 5 or 1 of 4. With zero units or three or more, the
	/// order is kept.
	/// </summary>
	protected virtual List<PresentData> GetSortedPresents()
	{
		List<PresentData> list = new List<PresentData>(_dailyBonusPresentData.Presents.List);
		List<int> list2 = new List<int>(list.Count);
		for (int i = 0; i < list.Count; i++)
		{
			PresentData presentData = list[i];
			if (presentData.Type == PresentType.Unit)
			{
				list2.Add(i);
			}
		}
		switch (list2.Count)
		{
		case 2:
			SwipeDatas(list, 0, list2[0]);
			SwipeDatas(list, list.Count - 1, list2[1]);
			break;
		case 1:
			SwipeDatas(list, (list.Count + 1) / 2 - 1, list2[0]);
			break;
		}
		return list;
	}

	private static void SwipeDatas(List<PresentData> presentDatas, int first, int second)
	{
		PresentData value = presentDatas[first];
		presentDatas[first] = presentDatas[second];
		presentDatas[second] = value;
	}

	public void GetPrizeClick()
	{
		// The success flag is set before PanelManager.Back, so it is already in place when the
		// panel closes.
		base.Data.DialogSuccessResult = true;
		SoundManager.Instance.PlaySoundByName("pick_up_award", string.Empty, null);
		PanelManager.Back();
	}

	public void CancelClick()
	{
		PanelManager.Back();
	}

	/// <summary>
	/// Refreshes the countdown text and re-evaluates the state. It subscribes itself to the chest
	/// tick on entering the wait state and unsubscribes once the prize state is reached.
	/// </summary>
	private void UpdateTime()
	{
		Time = Helper.SecondsToString(_dailyBonusData.RemainingTime, " ");
		CheckState();
		if (PrizeState == 2 && !_updating)
		{
			Ngui.gui.Common.ChestUpdate += UpdateTime;
			_updating = true;
		}
		else if (PrizeState == 1 && _updating)
		{
			Ngui.gui.Common.ChestUpdate -= UpdateTime;
			_updating = false;
		}
	}

	private void SetupParticlesSpeed()
	{
		// Includes inactive children, so every particle system in the prefab plays at double
		// speed.
		ParticleSystem[] componentsInChildren = Instance.GetComponentsInChildren<ParticleSystem>(true);
		ParticleSystem[] array = componentsInChildren;
		foreach (ParticleSystem particleSystem in array)
		{
			particleSystem.playbackSpeed = 2f;
		}
	}

	/// <summary>
	/// Acts only on a state change. An expired timer requests the city's bonus once and switches to
	/// the prize state. Remaining time switches to waiting and starts the countdown. PrizeState is
	/// set before UpdateTime runs, so the nested CheckState call does nothing.
	/// </summary>
	protected virtual void CheckState()
	{
		if (_dailyBonusData.RemainingTime <= 0.0 && PrizeState != 1)
		{
			CoreBase.Server.Game.RequestDailyBonus(_dailyBonusData.CityType);
			PrizeState = 1;
		}
		else if (_dailyBonusData.RemainingTime > 0.0 && PrizeState != 2)
		{
			PrizeState = 2;
			UpdateTime();
			PrizeEnabled = false;
		}
	}
}
