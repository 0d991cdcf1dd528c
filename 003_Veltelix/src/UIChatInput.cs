/*
 * Tracks the one chat input that currently has focus across all instances.
 */
using UnityEngine;

public class UIChatInput : UIInput
{
	public UIChatInput()
	{
		
	}

	protected static UIChatInput _current;
	
	static public UIChatInput Current
	{
		set
		{
			// Setting Current deselects the previous input first.
			if (_current != null)
			{
				_current.OnDeselectEvent(false);
			}
			
			_current = value;
		}
		
		get
		{
			return _current;
		}
	}
	
	protected override void OnSelect (bool isSelected)
	{
		// Writes _current directly rather than through Current, so the previous input gets no
		// deselect call here.
		if (isSelected && _current != this)
		{
			_current = this;
			OnSelectEvent ();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		// Clearing through the setter also deselects this input as it is destroyed.
		if (Current == this)
		{
			Current = null;
		}
	}
}
