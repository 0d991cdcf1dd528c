/*
 * Passes NGUI drag and press events from one carousel item to its parent AllianceUIListBox, which
 * OnStart finds by casting the widget parent.
 */
using UnityEngine;

public class AllianceUIListBoxItem : UIWidget
{
	private AllianceUIListBox _parent;
	private bool _pressed;

	#region MonoBehaviour
	protected override void OnStart()
	{
		base.OnStart();

		if (parent == null)
		{
			return;
		}
		
		_parent = (AllianceUIListBox)parent;
	}

	public void OnDrag(Vector2 delta)
	{
		if (_parent == null)
		{
			return;
		}
		
		_parent.OnDrag(delta);
	}
	
	private void OnPress(bool pressed)
	{
		_pressed = pressed;
		_parent.SetPressed(_pressed);
	}
	#endregion
}
