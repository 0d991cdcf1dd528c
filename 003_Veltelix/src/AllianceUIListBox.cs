/*
 * Runs a horizontal, wrapping carousel of item widgets spaced 95 units apart. Drags and crest
 * clicks change _scrollAbsolutePosition and set _needRebuild. Each OnUpdate then applies inertia,
 * snaps to the item in the centre slot once movement slows, and lays the widgets out again.
 * _dispatch marks that a drag, a click or LockDispatch(true) is in effect: while it is set, clicks
 * are ignored and snapping is tried every frame.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AllianceUIListBox : UIWidget
{
	[Serializable]
	public enum ListDirection
	{
		LeftToRight,
	}

	public event ParameterHandler<int> ItemSelected;

	/// <summary>
	/// Поведение итемов по фиду
	/// </summary>
	public ListDirection Direction;

	private bool _needRebuild;
	/// <summary>
	/// The order in which items are added defines the index used by SelectItem and ItemSelected.
	/// </summary>
	private List<UIWidget> _childs = new List<UIWidget>();
	private int _itemWidth = 95;
	private float _scrollAbsolutePosition;
	private float _scrollFix;
	private int _scrollFrame;
	private bool _pressed;
	private float _lastDelta = 0f;
	private float _deltaDiff = 95f;
	private bool _dispatch;

	#region MonoBehaviour
	protected override void OnAnchor()
	{
		base.OnAnchor();
		_needRebuild = true;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		// A drag in this frame has already scrolled, so inertia is skipped for that frame and
		// while the list is held.
		if (_scrollFrame != Time.frameCount && _pressed == false)
		{
			DoAutoScroll();
		}
		
		if (_dispatch)
		{
			CheckDelta();
		}
		
		if (_needRebuild)
		{
			Rebuild();
		}
	}
	#endregion

	#region public functions
	/// <summary>
	/// Установка итема в конец списка
	/// </summary>
	/// <param name='child'>Добавляемый итем</param>
	public void AddItem(DynamicControl child)
	{
		AllianceCrestItem crestItem = child as AllianceCrestItem;
		crestItem.Clicked += CrestItemClickedHandler;
		child.UIWidget.gameObject.transform.parent = transform;
		child.UIWidget.gameObject.transform.localScale = Vector3.one;
		_childs.Add(child.UIWidget);
	}

	private void CrestItemClickedHandler(UIWidget widget)
	{
		if (_dispatch)
		{
			return;
		}

		for (int i = 0; i < _childs.Count; i++)
		{
			// The clicked item is identified by its rounded x position, and the first child at the
			// same x is taken.
			if (Convert.ToInt32(_childs[i].transform.localPosition.x) == 
			    Convert.ToInt32(widget.transform.localPosition.x))
			{
				_dispatch = true;
				SelectItem (i);
				Rebuild();
				break;
			}
		}
	}

	/// <summary>
	/// Событие прокрутки колеса мыши
	/// </summary>
	public void OnScroll(float delta)
	{
	}
	
	/// <summary>
	/// Событие перетаскивания списка
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		_scrollFrame = Time.frameCount;
		_scrollFix = 0f;
		_dispatch = true;
		float val = delta.x / PanelManager.Instance.Scale;
		// Direction is compared with 0, LeftToRight, which keeps the drag sign. The drag is
		// divided by the panel scale first.
		ScrollInternall(Direction == 0 ? val : -val);
	}

	/// <summary>
	/// Показывает итем
	/// </summary>
	/// <param name='i'>Индекс итема</param>
	public void SelectItem(int i)
	{
		// Puts item i two slots from the left edge. For i = 3 this gives 95, so Rebuild places
		// that item at x = 190.
		_scrollAbsolutePosition = i * _itemWidth - (2 * _itemWidth);
		
		if (ItemSelected != null)
		{
			ItemSelected(i);
		}

		_needRebuild = true;
	}
	
	/// <summary>
	/// Установка состояния пользовательского взаимодействия
	/// </summary>
	public void LockDispatch(bool value)
	{
		_dispatch = value;
	}	
	
	/// <summary>
	/// Установка состояния нажатия.
	/// </summary>
	public void SetPressed (bool value)
	{
		_pressed = value;
	}	
	#endregion
	
	private void OnPress(bool pressed)  
	{
		_pressed = pressed;
	}
	
	/// <summary>
	/// Скроллинг
	/// </summary>
	/// <param name='delta'>Смещение</param>
	private void ScrollInternall(float delta)
	{
		_lastDelta = delta;
		
		// The fractional part of a step is carried into the next step of the same sign: steps of
		// 2.3 and then 1.5 apply 2.3 and then 1.8. OnDrag zeroes the carry, so only auto-scroll
		// steps receive it.
		if (Mathf.Sign(delta) != Mathf.Sign(_scrollFix))
		{
			_scrollFix = 0f;
		}

		delta += _scrollFix;
		float diff = Mathf.Floor(delta);
		_scrollFix = delta - diff;
		_needRebuild = true;
		_scrollAbsolutePosition += delta;
	}
	
	/// <summary>
	/// Автоскроллинг
	/// </summary>
	private void DoAutoScroll()
	{
		if (Mathf.Abs(_lastDelta) < _deltaDiff)
		{
			return;
		}
		
		// Inertia decays by 10 percent a frame. A last step of 120 gives further steps of 108,
		// 97.2 and 87.48, and then stops because 87.48 is below 95.
		_lastDelta *= 0.9f;
		ScrollInternall(_lastDelta);
	}
	
	/// <summary>
	/// Проверяем и при необходимости показываем итем
	/// </summary>
	private void CheckDelta()
	{
		if (Mathf.Abs(_lastDelta) < _deltaDiff && _pressed == false)
		{
			_pressed = false;
			int count = _childs.Count;
			int itemIndex = -1;
			
			for (int i = 0; i < count; i++)
			{
				int position = Convert.ToInt32(_childs[i].transform.localPosition.x);
				
				// With integer halves of 95, the centre window runs from 142 to 238, around the x
				// = 190 slot that SelectItem aims for.
				if (position >= _itemWidth + _itemWidth / 2)
				{
					if (position <= 3 * _itemWidth - _itemWidth / 2)
					{
						itemIndex = i;
						break;
					}
				}
			}
			
			if (itemIndex == -1)
			{
				return;
			}
			
			_scrollAbsolutePosition = itemIndex * _itemWidth - (2 * _itemWidth);
			_dispatch = false;
			
			if (ItemSelected != null)
			{
				ItemSelected(itemIndex);
			}
		}
	}
	
	private void Rebuild()
	{
		_needRebuild = false;
		int count = _childs.Count;
		
		// Fewer than five items are left where they are, and the pending rebuild is still cleared.
		if (count < 5)
		{
			return;
		}
		
		int width = count * _itemWidth;
		// Items start at -_scrollAbsolutePosition and follow every 95 units. With an offset of 95
		// and five items they sit at -95, 0, 95, 190 and 285.
		float position = -_scrollAbsolutePosition;

		foreach (UIWidget widget in _childs)
		{
			Vector3 pos = widget.transform.localPosition;
			pos.x = position;
			widget.transform.localPosition = pos;
			position += _itemWidth;
		}

		Vector3 firstPosition = _childs[0].transform.localPosition;
		int whole = (Convert.ToInt32(firstPosition.x) / (width - _itemWidth)) * (width - _itemWidth);
		
		if (whole > 0)
		{
			if (firstPosition.x > width)
			{
				firstPosition.x = firstPosition.x - width;
				_scrollAbsolutePosition = -Convert.ToInt32(firstPosition.x);
				_childs[0].transform.localPosition = firstPosition;
			}
		}

		if (firstPosition.x > 0)
		{
			Vector3 pos = _childs[count-1].transform.localPosition;
			pos.x = firstPosition.x - _itemWidth;
			_childs[count-1].transform.localPosition = pos;
		}

		for (int i = count - 1; i >= 1; i--)
		{
			Vector3 prev = _childs[i].transform.localPosition;

			if (prev.x > 0)
			{
				Vector3 pos = _childs[i - 1].transform.localPosition;
				pos.x = prev.x - _itemWidth;
				_childs[i-1].transform.localPosition = pos;
			}
		}
		
		Vector3 last = _childs[count-1].transform.localPosition;
		
		if (last.x < -_itemWidth)
		{
			_scrollAbsolutePosition = 0.0f;
		}
		
		// In that five-item example the last item is at 285, so item 0 moves from -95 to 380. The
		// forward pass then keeps the others at 0, 95, 190 and 285.
		if (last.x < 4 * _itemWidth)
		{
			Vector3 pos = _childs[0].transform.localPosition;
			pos.x = last.x + _itemWidth;
			_childs[0].transform.localPosition = pos;
		}
		
		for (int i = 0; i < _childs.Count - 1; i++)
		{
			Vector3 cur = _childs[i].transform.localPosition;
			if (cur.x < 4 * _itemWidth)
			{
				Vector3 pos = _childs[i+1].transform.localPosition;
				pos.x = cur.x + _itemWidth;
				_childs[i+1].transform.localPosition = pos;
			}
		}
	}
}
