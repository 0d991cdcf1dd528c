using EZData;

/// <summary>
/// Shown over the game when the hero gains a level, until the player closes it.
/// </summary>
public class NewHeroLevelPanel : PanelControl
{
	private readonly Property<int> _privateLevelProperty = new Property<int>();

	public Property<int> LevelProperty { get { return _privateLevelProperty; } }

	public int Level
	{
		get { return LevelProperty.GetValue(); }
		set { LevelProperty.SetValue(value); }
	}

	public override void Init()
	{
		base.Init();
		CoreBase.Game.HeroManager.HeroLevelChanged += HeroLevelChangedHandler;
	}

	private void HeroLevelChangedHandler(int level)
	{
		Level = level;
		Visible = true;
	}

	public void CloseClick()
	{
		Visible = false;
	}
}
