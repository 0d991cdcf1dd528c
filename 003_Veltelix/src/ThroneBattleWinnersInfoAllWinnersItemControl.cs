/*
 * One row of the all-winners list: it keeps the winner record, exposes nickname, date, capture
 * time and avatar as EZData properties that the view binds to, fills them in CreateControls, and
 * opens the winner's player panel on request.
 */
using System;
using EZData;
using UnityEngine;

public class ThroneBattleWinnersInfoAllWinnersItemControl : DynamicControl
{
	private readonly Data.ThroneWinnerUserData _winner;

	public ThroneBattleWinnersInfoAllWinnersItemControl(Data.ThroneWinnerUserData winner) : base("WorldThrone/WinnersTab/ThroneBattleWinnersInfoAllWinnersItemControl")
	{
		_winner = winner;
	}

	/// <summary>
	/// Each value is held in an EZData Property; the plain string and texture accessors wrap
	/// GetValue and SetValue so bound views see the changes.
	/// </summary>
	private readonly Property<string> _privateNicknameProperty = new Property<string>();
	public Property<string> NicknameProperty
	{
		get
		{
			return _privateNicknameProperty;
		}
	}
	public string Nickname
	{
		get
		{
			return NicknameProperty.GetValue();
		}
		set
		{
			NicknameProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateDateProperty = new Property<string>();
	public Property<string> DateProperty
	{
		get
		{
			return _privateDateProperty;
		}
	}
	public string Date
	{
		get
		{
			return DateProperty.GetValue();
		}
		set
		{
			DateProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateTimeProperty = new Property<string>();
	public Property<string> TimeProperty
	{
		get
		{
			return _privateTimeProperty;
		}
	}
	public string Time
	{
		get
		{
			return TimeProperty.GetValue();
		}
		set
		{
			TimeProperty.SetValue(value);
		}
	}

	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
	public Property<Texture2D> AvatarProperty
	{
		get
		{
			return _privateAvatarProperty;
		}
	}
	public Texture2D Avatar
	{
		get
		{
			return AvatarProperty.GetValue();
		}
		set
		{
			AvatarProperty.SetValue(value);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		Nickname = DataHelper.GetUserNameWithAllianceTag(_winner.User);
		// The capture duration in seconds is formatted with a space as the separator.
		Time = Helper.SecondsToString(_winner.CaptureDuration, " ");
		DateTime dateTime = Helper.UnixTimeToLocal(_winner.Date);
		// The Unix timestamp is converted to local time and shown as day/month/year.
		Date = string.Format("{0:dd}/{0:MM}/{0:yyyy}", dateTime);

		// The avatar is loaded into the bound property rather than assigned here.
		Helper.LoadUserAvatar(_winner.User, AvatarProperty);
	}

	/// <summary>
	/// Requests the winner's statistics and opens the enemy player panel when they arrive.
	/// </summary>
	public void ShowInfoClick()
	{
		RequestUserStatistic(_winner.User, data =>
		{
			PanelManager.ShowEnemyPlayerPanel(data);
		});
	}
}
