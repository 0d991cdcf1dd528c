using EZData;

/// <summary>
/// The contact row of a player's statistics: his name with the buttons to write to him and, for a
/// blocked contact, to unblock him.
/// </summary>
public class StatsContactBlock : DynamicControl
{
	private readonly int _height;
	private readonly Property<bool> _privateUnblockVisibleProperty = new Property<bool>();

	public StatsContactBlock(int height) : base("Stats/StatsContactBlock")
	{
		_height = height;
	}

	public virtual bool UnblockContactCloseButtonVisible
	{
		get { return true; }
	}

	public Property<bool> UnblockVisibleProperty { get { return _privateUnblockVisibleProperty; } }
	public bool UnblockVisible { get { return UnblockVisibleProperty.GetValue(); } set { UnblockVisibleProperty.SetValue(value); } }

	public override Point PreferableSize
	{
		get { return new Point(base.PreferableSize.X, _height); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UnblockVisible = UnblockContactCloseButtonVisible;
	}
}
