/*
 * Both texts are computed once in the constructor from the given UserData. A later change to the
 * member's name or power does not show until the item is built again.
 */
using Data;
using EZData;

/// <summary>
/// A clansman who may receive the leadership; Select raises Selected with him.
/// </summary>
public class AllianceGiveLeadershipItem : DynamicControl
{
	/// <summary>
	/// Kept so that Select passes on the same UserData the item was built from.
	/// </summary>
	private readonly UserData _user;
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privatePowerProperty = new Property<string>();

	public event ParameterHandler<UserData> Selected;

	public AllianceGiveLeadershipItem(UserData user) : base("AlliancePanel/AllianceGiveLeadershipItem")
	{
		_user = user;
		Name = DataHelper.GetUserName(user);
		Power = Helper.ConvertDoubleNumberToString(user.PowerTotal);
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> PowerProperty { get { return _privatePowerProperty; } }
	public string Power { get { return PowerProperty.GetValue(); } set { PowerProperty.SetValue(value); } }

	public void Select()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// With no subscriber, a press still plays the click sound but does nothing else.
		if (Selected != null)
		{
			Selected(_user);
		}
	}
}
