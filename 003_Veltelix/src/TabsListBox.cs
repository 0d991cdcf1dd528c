/*
 * Wraps a TabsUIListBox found inside the control's prefab instance and re-raises its ItemSelected,
 * Dragged and Pressed events as this control's ItemSelected, ScrollDragged and Pressed. Children
 * added through AddChild are placed by the base control and also registered with the list box at
 * the same position. CreateControls must run first: until then AddChild returns null, SelectItem
 * does nothing and ContentTransform is null.
 */
using UnityEngine;

public class TabsListBox : DynamicControl
{
	private TabsUIListBox _listBox;

    public TabsListBox()
        : this("TabsListBox")
	{
	}

	public TabsListBox(string prefabName) : base(prefabName)
    {
    }

	public event ParameterHandler<int> ItemSelected;
	public event ParameterHandler<bool> Pressed;
	public event Parameter2Handler<float, float> ScrollDragged;

	public override Transform ContentTransform
	{
		get { return _listBox ? _listBox.transform : null; }
	}

	public override void Clean()
    {
        base.Clean();
        _listBox.ItemSelected -= ItemSelectedHandler;
		_listBox.Dragged -= ScrollDragHandler;
		_listBox.Pressed -= PressHandler;
    }

    /// <summary>
    /// Nothing is added before CreateControls has found the list box. The same beforePosition goes
    /// to both the base control and the list box, so the two orders stay in step.
    /// </summary>
    public override T AddChild<T>(T control, int beforePosition = -1)
	{
        if (!_listBox)
		{
            return null;
		}

		var c = base.AddChild(control, beforePosition);
		if (!c.UIWidget)
		{
			CoreBase.LogWarning("Add ListBox to parent, and after add childs to it");
		}
        _listBox.AddItem(c.UIWidget, beforePosition);
        return c;
    }

    public void SelectItem(int i)
	{
		if (_listBox == null)
		{
			return;
		}
        _listBox.SelectItem(i);
    }

    public void SetEnabled(bool enabled)
    {
        _listBox.SetEnabled(enabled);
    }

	protected override void CreateControls()
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
		_layoutType = LayoutType.None;
		_listBox = Instance.GetComponentInChildren<TabsUIListBox>();
		if (!_listBox)
		{
			CoreBase.LogError("Failed to find AllianceUIListBox component");
		}
		_listBox.ItemSelected += ItemSelectedHandler;
		_listBox.Dragged += ScrollDragHandler;
		_listBox.Pressed += PressHandler;
		base.CreateControls();
	}

	private void ScrollDragHandler(float deltaX, float deltaY)
	{
		if (ScrollDragged != null)
		{
			ScrollDragged(deltaX, deltaY);
		}
	}

	private void PressHandler(bool pressed)
	{
		if (Pressed != null)
		{
			Pressed(pressed);
		}
	}

    protected override void PostUpdateLayout()
    {
        base.PostUpdateLayout();
        // After every layout pass, the list box's scroll handling runs with a zero delta.
        _listBox.OnScroll(0);
    }

	private void ItemSelectedHandler(int id)
	{
		if (ItemSelected != null)
		{
			ItemSelected(id);
		}
	}
}
