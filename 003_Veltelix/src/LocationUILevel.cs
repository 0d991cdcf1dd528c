using System;

/// <summary>
/// The level badge of a location; its icon tells whose location it is.
/// </summary>
public class LocationUILevel : LocationUIBase
{
	[Flags]
	public enum IconType
	{
		None = 0,
		Me = 1,
		Ally = 2,
		Enemy = 4,
		Other = 8,
		Unit = 16,
		LairRes = 32,
		BossMonstr = 64,
		NotURL = 128,
	}

	public UILabel Level;
	public UISprite Icon;

	public IconType Type { get; private set; }

	public void Init(int level, IconType type, int y)
	{
		Type = type;
		if (Level != null)
		{
			Level.text = level.ToString();
		}
		if (Icon != null)
		{
			Icon.spriteName = type.ToString();
		}
	}

	public override void ClearData()
	{
		Type = IconType.None;
		if (Level != null)
		{
			Level.text = string.Empty;
		}
	}
}
