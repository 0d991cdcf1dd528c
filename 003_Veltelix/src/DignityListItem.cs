/*
 * Shows a row for one title of the place of power: its dictionary name and image, plus the holder
 * and remaining time taken from the server info. The fullList flag picks the mode. The full list
 * shows "not given" for free titles and ignores clicks; otherwise a click plays a sound and raises
 * OnSelect with the title id.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using EZData;
using UnityEngine;

/// <summary>
/// A title of the place of power: its name and picture, and in the full list the player holding
/// it and the time left; in the list for granting, pressing it raises OnSelect.
/// </summary>
public class DignityListItem : DynamicControl
{
	private readonly DictionaryInfo.Dignity _dignity;
	private readonly DignityInfoData _info;
	private readonly bool _fullList;
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateHolderProperty = new Property<string>();
	private readonly Property<string> _privateTimeProperty = new Property<string>();
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	public event ParameterHandler<DignityId> OnSelect;

	public DignityListItem(DictionaryInfo.Dignity dignity, DignityInfoData info, bool fullList) : base("WorldWonder/DignityListItem")
	{
		_dignity = dignity;
		_info = info;
		_fullList = fullList;
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> HolderProperty { get { return _privateHolderProperty; } }
	public string Holder { get { return HolderProperty.GetValue(); } set { HolderProperty.SetValue(value); } }

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Name = _dignity.Name;
		SetImage(ImageProperty, _dignity.Image);
		// A title counts as given only with info, a user and a nonzero user id; for example, null
		// info or a user id of 0 leaves the title free.
		bool given = _info != null && _info.User != null && _info.User.Id != 0;
		// A free title shows the "not given" text in the full list and an empty holder in the
		// selection list.
		Holder = given ? DataHelper.GetUserNameWithAllianceTag(_info.User) : (_fullList ? Language.PlaceOfPower_Title_Dialog.TitleNotGiven : string.Empty);
		PerSecondUpdate();
	}

	/// <summary>
	/// Runs every second to refresh the countdown; null info or a remaining time of 0 blanks the
	/// text.
	/// </summary>
	protected override void PerSecondUpdate()
	{
		base.PerSecondUpdate();
		Time = _info != null && _info.RemainingTime > 0 ? _info.RemainingTime.SecondsToString() : string.Empty;
	}

	public void Click()
	{
		// Full-list rows are display-only, so no sound plays and no event fires.
		if (_fullList)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		// The check skips raising the event when nothing has subscribed.
		if (OnSelect != null)
		{
			OnSelect(_dignity.Id);
		}
	}
}
