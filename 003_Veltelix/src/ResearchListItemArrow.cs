/*
 * Shows or hides the object from a bound dictionary: every ids entry needs key x present with a
 * value above y.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResearchListItemArrow : CustomBindingTemplate<Dictionary<int, int>>
{
	public bool Revert;

	public List<Vector2> ids;

	public ResearchListItemArrow()
	{
	}

	protected override void ApplyNewValue(Dictionary<int, int> newValue)
	{
		bool flag = true;
		if (newValue == null)
		{
			flag = false;
		}
		else
		{
			foreach (Vector2 id in this.ids)
			{
				// Example: id (3,1) passes with {3:2} but fails with {3:1} or no key 3. Empty ids
				// passes.
				flag = flag && newValue.ContainsKey((int)id.x) && newValue[(int)id.x] > id.y;
			}
		}
		// The object is shown only if Revert is true and every check passed.
		base.gameObject.SetActive(this.Revert && flag);
	}
}
