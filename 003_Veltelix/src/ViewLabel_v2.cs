using UnityEngine;

/// <summary>
/// The level badge over a building in the city: the level (hidden for -1), its side, and the mark
/// that the building can be upgraded.
/// </summary>
public class ViewLabel_v2 : MonoBehaviour
{
	public int Level { get; private set; }

	public LevelDirection Direction { get; private set; }

	public bool CanUpgrade { get; private set; }

	public void Init(int level, LevelDirection direction)
	{
		Direction = direction;
		SetLevel(level);
	}

	public void SetLevel(int level)
	{
		Level = level;
		var label = GetComponentInChildren<UILabel>();
		if (label != null)
			label.text = level >= 0 ? level.ToString() : string.Empty;
	}

	public void SetCanUpgrade(bool canUpgrade)
	{
		CanUpgrade = canUpgrade;
	}
}
