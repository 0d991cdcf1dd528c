using UnityEngine;

/// <summary>
/// The debug label of a city plot: its placement number.
/// </summary>
public class ViewLabel : MonoBehaviour
{
	public int Value { get; private set; }

	public void Init(int value, bool visible = true)
	{
		Value = value;
		var label = GetComponentInChildren<UILabel>();
		if (label != null)
			label.text = value.ToString();
		gameObject.SetActive(visible || value >= 0);
	}
}
