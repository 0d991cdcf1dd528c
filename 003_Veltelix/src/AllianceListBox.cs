/*
 * Wraps the AllianceUIListBox found inside the instantiated prefab as a horizontal, flexible
 * DynamicControl. Children added through either AddChild overload first join the normal control
 * tree and are then handed to the list box, which positions them. The list box's ItemSelected is
 * re-raised from here. CreateControls must run before the other members are useful, because it is
 * where _listBox is looked up and subscribed.
 */
using UnityEngine;

public class AllianceListBox : DynamicControl, IAllianceListBox
{
	public event ParameterHandler<int> ItemSelected;
	private AllianceUIListBox _listBox;

	public AllianceListBox()
		: base("AlliancePanel/AllianceListBox")
	{
	}

	public override Transform ContentTransform
	{
		get
		{
			// Content is parented under the list box itself, so this is null until CreateControls
			// has found it.
			return _listBox ? _listBox.transform : null;
		}
	}
	
	#region DynamicControl
	
	public override void Clean()
	{
		base.Clean();
		_listBox.ItemSelected -= ItemSelectedHandler;
	}
	
	public override T AddChild<T>(T control, int beforePosition = -1)
	{
		if (_listBox == false)
		{
			return null;
		}

		control = base.AddChild(control, beforePosition);
		
		if (control.UIWidget == false)
		{
			CoreBase.LogWarning("Add ListBox to parent, and after add childs to it");
		}
		
		_listBox.AddItem(control);
		
		return control;
	}

	#endregion
	
	#region IAllianceListBox

	/// <summary>
	/// Показывает итем
	/// </summary>
	/// <param name='i'>Индекс итема</param>
	public void SelectItem(int i)
	{
		if (_listBox == null)
		{
			return;
		}
		
		_listBox.SelectItem(i);
	}
	
	/// <summary>
	/// True sets the same flag that a drag sets, so crest clicks are ignored and the list box tries
	/// every frame to snap to the centred item until it clears the flag.
	/// </summary>
	public void LockDispatch(bool value)
	{
		if (_listBox == null)
		{
			return;
		}
		
		_listBox.LockDispatch(value);
	}
	
	DynamicControl IAllianceListBox.AddChild(DynamicControl child)
	{
		if (_listBox == false)
		{
			return null;
		}
		
		child = base.AddChild(child);
		
		if (child.UIWidget == false)
		{
			CoreBase.LogWarning("Add ListBox to parent, and after add childs to it");
		}
		
		_listBox.AddItem(child);
		
		return child;
	}
	#endregion
	
	#region Protected
	
	protected override void CreateControls()
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
		_layoutType = LayoutType.Horizontal;
		_listBox = Instance.GetComponentInChildren<AllianceUIListBox>();
		
		if (_listBox == false)
		{
			CoreBase.LogError("Failed to find AllianceUIListBox component");
		}
		
		_listBox.ItemSelected += ItemSelectedHandler;
		
		base.CreateControls();
	}

	protected override void PostUpdateLayout()
	{
		base.PostUpdateLayout();
		_listBox.OnScroll(0f);
	}

	#endregion

	#region Event Handlers

	private void ItemSelectedHandler(int id)
	{
		if (ItemSelected != null)
		{
			ItemSelected(id);
		}
	}
	#endregion
}
