using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// A resource of the send panel: its name, what the city holds and the amount to send, chosen with
/// the slider up to what the city holds and the market still carries.
/// </summary>
public class SendResourceItem : DynamicControl
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateCountTextProperty = new Property<string>();
	public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);
	private readonly System.Action _changed;

	public SendResourceItem(ResourceType resource, long count, System.Action changed) : base("Market/SendResourceItem")
	{
		Resource = resource;
		Count = count;
		_changed = changed;
	}

	public ResourceType Resource { get; private set; }

	/// <summary>
	/// What the city holds of the resource.
	/// </summary>
	public long Count { get; private set; }

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> CountTextProperty { get { return _privateCountTextProperty; } }
	public string CountText { get { return CountTextProperty.GetValue(); } set { CountTextProperty.SetValue(value); } }

	public SliderContext Slider
	{
		get { return SliderEzVariableContext.Value; }
		set { SliderEzVariableContext.Value = value; }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Name = ResourcesHelper.GetTitleText(Resource);
		CountText = Helper.FormatNumberWithSeparator(Count);
		Slider = Slider ?? new SliderContext();
		Slider.Init(0, Count, 0, this, _changed, "{0}");
	}

	public override void Clean()
	{
		if (Slider != null)
			Slider.Dispose();
		base.Clean();
	}
}
