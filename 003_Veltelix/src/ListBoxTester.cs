/*
 * Adds one CommonButton to this object's UIListBox about every 0.1 seconds of frame time, stopping
 * after twenty buttons.
 */
using UnityEngine;

public class ListBoxTester : MonoBehaviour 
{
	float t;
	int   index = 0;
	void Update () 
	{
		if (index >= 20)
			return;
		t += Time.deltaTime;
		if (t > 0.1f)
		{
			t = 0;
		}
		else
			return;
		UIListBox box = gameObject.GetComponent<UIListBox>();
		if (box == null)
			return;
		++index;
		CommonButton btn = new CommonButton("Common/RedBigButton", null, true);
		box.AddItem(btn, -1);
	}
}
