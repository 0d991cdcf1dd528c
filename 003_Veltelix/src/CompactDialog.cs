/*
 * Dialog base with a fixed width of 570. Its height is the sum of the preferred heights of the
 * controls registered through AddCompactControl. When a registered control changes visibility,
 * Update runs, which recalculates the height and repositions the dialog. Clean detaches these
 * handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompactDialog : DynamicDialog
{
	protected Point _compactSize = new Point(570, 0);

	private readonly List<DynamicControl> _compactList = new List<DynamicControl>();

	public override Point PreferableSize
	{
		get
		{
			return _compactSize;
		}
	}

	public CompactDialog(string prefabName = null)
		: base(string.IsNullOrEmpty(prefabName) ? "EmptyDialogWithShading" : prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The list is cleared after base.CreateControls, so subclasses must register their
		// controls after calling it.
		ClearCompactList();
	}

	public override void Clean()
	{
		ClearCompactList();
		base.Clean();
	}

	protected DynamicControl AddCompactControl(DynamicControl control)
	{
		if (control == null)
		{
			return null;
		}
		// Duplicates are ignored, so each control is counted and subscribed once.
		if (_compactList.Contains(control))
		{
			return control;
		}
		_compactList.Add(control);
		control.OnVisibleChanged += VisibleChangedHandler;
		return control;
	}

	protected void CalculateCompact()
	{
		// Hidden controls and non-positive heights are skipped: heights of 60 and 3 plus a hidden
		// 40 give 63.
		_compactSize.Y = 0;
		foreach (DynamicControl compact in _compactList)
		{
			if (compact.Visible)
			{
				compact.Update();
				Point preferableSize = compact.PreferableSize;
				if (preferableSize.Y > 0)
				{
					_compactSize.Y += preferableSize.Y;
				}
			}
		}
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		CalculateCompact();
		UpdatePosition();
	}

	protected void ClearCompactList()
	{
		for (int i = 0; i < _compactList.Count; i++)
		{
			_compactList[i].OnVisibleChanged -= VisibleChangedHandler;
		}
		_compactList.Clear();
	}

	private void VisibleChangedHandler(DynamicControl control)
	{
		if (!IsCleaning)
		{
			Update();
		}
	}
}
