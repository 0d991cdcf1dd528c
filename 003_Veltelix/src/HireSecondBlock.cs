/*
 * Offers a second builder: takes its description from the "inProcess" IInProcessData in its Data
 * and passes hire clicks to that object's HireSecond.
 */
using EZData;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class HireSecondBlock : DynamicControl
{
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	public HireSecondBlock() : base("BuildingsStorePanel/HireSecondBuilder")
	{
	}

	public Property<string> DescriptionProperty
	{
		get { return _privateDescriptionProperty; }
	}

	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The IInProcessData classes in this document return null here, so the description stays
		// empty with them.
		Description = Data.Get<IInProcessData>("inProcess").HireDescription;
	}

	public void OnHireClick()
	{
		Data.Get<IInProcessData>("inProcess").HireSecond();
	}
}
