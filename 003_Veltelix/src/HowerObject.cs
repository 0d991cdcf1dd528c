/*
 * Shows hover instead of main while the pointer is over it, and a click makes the partner skip one
 * hover.
 */
using UnityEngine;

public class HowerObject : MonoBehaviour {

	public GameObject main;

	public GameObject hover;

	public HowerObject hoverSecond;

	public bool firstHower;


	public void OnClick()
	{
		hoverSecond.firstHower = true;
	}

	public void OnHover (bool isOver)
	{
		// The pointer exit only clears the flag and leaves both objects as they are.
		if (firstHower) {
			if(!isOver)
			{
				firstHower = false;
			}

			return;
		}
		
		
		main.SetActive (!isOver);
		hover.SetActive (isOver);
	}
}
