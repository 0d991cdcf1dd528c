/*
 * One row in the elder teleport conditions list, loaded from its prefab path. It binds a text and
 * a done flag for the view, and both are set once when the row is constructed.
 */
using EZData;
using JetBrains.Annotations;

public class ElderTeleportConditionItem : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateIsDoneProperty = new EZData.Property<bool>();

	public EZData.Property<string> TextProperty
	{
		get
		{
			return _privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}
		set
		{
			TextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsDoneProperty
	{
		get
		{
			return _privateIsDoneProperty;
		}
	}

	/// <summary>
	/// Bound bool that the view uses to show whether this condition is met.
	/// </summary>
	public bool IsDone
	{
		get
		{
			return IsDoneProperty.GetValue();
		}
		set
		{
			IsDoneProperty.SetValue(value);
		}
	}

	public ElderTeleportConditionItem(string text, bool isDone)
		: base("World/ElderTeleport/ElderTeleportConditionItem")
	{
		Text = text;
		IsDone = isDone;
	}
}
