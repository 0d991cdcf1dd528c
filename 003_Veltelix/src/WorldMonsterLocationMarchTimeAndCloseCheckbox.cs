using EZData;
using UnityEngine;

/// <summary>
/// The hero's march time to the monster and the checkbox that closes the monster's dialog once
/// the attack is sent (kept in the "CloseMonsterDialog" setting the attack buttons read).
/// </summary>
public class WorldMonsterLocationMarchTimeAndCloseCheckbox : DialogControl
{
	public const string CloseMonsterDialogKey = "CloseMonsterDialog";

	private readonly Property<string> _privateTimeProperty = new Property<string>();
	private readonly Property<bool> _privateCloseDialogProperty = new Property<bool>();

	public WorldMonsterLocationMarchTimeAndCloseCheckbox() : base("World/Monsters/WorldMonsterLocationMarchTimeAndCloseCheckbox")
	{
	}

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	public Property<bool> CloseDialogProperty { get { return _privateCloseDialogProperty; } }
	public bool CloseDialog { get { return CloseDialogProperty.GetValue(); } set { CloseDialogProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		CloseDialog = PlayerPrefs.GetInt(CloseMonsterDialogKey) == 1;
		Time = Helper.SecondsToString(UserHeroDataProvider.Instance.MonsterMarchTime(Data.CityId, Data.WorldLocationPoint, true), " ");
	}

	public void CheckboxClick()
	{
		CloseDialog = !CloseDialog;
		PlayerPrefs.SetInt(CloseMonsterDialogKey, CloseDialog ? 1 : 0);
	}
}
