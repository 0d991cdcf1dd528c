/*
 * Shows the current emperor's avatar, name, power and alliance in a throne dialog, filled once in
 * CreateControls from DataHelper.EmperorUser. The block hides itself when there is no emperor. The
 * power and alliance lines use overridable color-tagged patterns, so subclasses can restyle them.
 * The detail button requests the emperor's statistics and opens the enemy player panel with them.
 */
using Data;
using EZData;
using UnityEngine;

public class ThroneWinnerUserInfoBlock : DialogControl
{
	private readonly ThroneWinnerUserData _winnerData;

	private readonly Property<string> _privateNameProperty = new Property<string>();

	private readonly Property<string> _privateLevelProperty = new Property<string>();

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	private readonly Property<string> _privateAllianceProperty = new Property<string>();

	private readonly Property<string> _privatePowerProperty = new Property<string>();

	/// <summary>
	/// A null or empty prefab falls back to the default throne winner prefab path.
	/// </summary>
	protected ThroneWinnerUserInfoBlock(ThroneWinnerUserData winnerData, string prefab = null) : base((string.IsNullOrEmpty(prefab) ? "World/Throne/ThroneWinnerUserInfoBlock" : prefab))
	{
		this._winnerData = winnerData;
	}

	public Property<string> NameProperty
	{
		get
		{
			return this._privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return this.NameProperty.GetValue();
		}
		set
		{
			this.NameProperty.SetValue(value);
		}
	}

	public Property<string> LevelProperty
	{
		get
		{
			return this._privateLevelProperty;
		}
	}

	public string Level
	{
		get
		{
			return this.LevelProperty.GetValue();
		}
		set
		{
			this.LevelProperty.SetValue(value);
		}
	}

	public Property<Texture2D> ImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return this.ImageProperty.GetValue();
		}
		set
		{
			this.ImageProperty.SetValue(value);
		}
	}

	public Property<string> AllianceProperty
	{
		get
		{
			return this._privateAllianceProperty;
		}
	}

	public string Alliance
	{
		get
		{
			return this.AllianceProperty.GetValue();
		}
		set
		{
			this.AllianceProperty.SetValue(value);
		}
	}

	public Property<string> PowerProperty
	{
		get
		{
			return this._privatePowerProperty;
		}
	}

	public string Power
	{
		get
		{
			return this.PowerProperty.GetValue();
		}
		set
		{
			this.PowerProperty.SetValue(value);
		}
	}

	public void DetailBtnClick()
	{
		// Looks up the emperor at click time. The statistics reply opens the player panel on its
		// info tab.
		this.RequestUserStatistic(DataHelper.EmperorUser.Id, (UserStatistic data) => PanelManager.ShowEnemyPlayerPanel(data, EnemyPlayerPanel.EnemyPlayerPanelTab.Info));
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Returns early without touching Visible when the location or its data is missing.
		if (this.Data == null || this.Data.WorldLocation == null)
		{
			return;
		}
		WorldLocationData worldLocation = this.Data.WorldLocation;
		if (worldLocation == null || worldLocation.Data == null)
		{
			return;
		}
		IUser emperorUser = DataHelper.EmperorUser;
		base.Visible = emperorUser != null;
		if (!base.Visible)
		{
			return;
		}
		Helper.LoadUserAvatar(emperorUser, this.ImageProperty);
		this.Name = DataHelper.GetUserName(emperorUser);
		// The total power is formatted with a comma as separator and then inserted into
		// PowerStringPattern.
		this.Power = string.Format(this.PowerStringPattern, Helper.FormatNumberWithSeparator(emperorUser.PowerTotal, ",", false));
		this.Alliance = this.SetAllianceName(emperorUser);
	}

	protected virtual string PowerStringPattern
	{
		get
		{
			return string.Concat("[dca563]", Language.Locations_Dialog.Power, "[-] [FFe49c]{0}[-]");
		}
	}

	protected virtual string AllianceStringPattern
	{
		get
		{
			return string.Concat("[dca563]", Language.Bookmarks_Dialog.Alliance, ": [-] [FFe49c]{0}[-]");
		}
	}

	protected virtual string SetAllianceName(IUser user)
	{
		// Uses the localized missing text when the user has no alliance, so Alliance.Name is read
		// only when an alliance exists.
		return string.Format(this.AllianceStringPattern, (UserExtension.HasAlliance(user) ? user.Alliance.Name : Language.Locations_Dialog.IsMissing));
	}

	/// <summary>
	/// False when the location has no dignity. Otherwise true only while the dignity's remaining
	/// time is above zero.
	/// </summary>
	protected bool HasDignity
	{
		get
		{
			if (this.Data.WorldLocation.Data.DignityId == Braredex.Vikings.Server.API.Dictionary.DignityId.None)
			{
				return false;
			}
			return this.Data.WorldLocation.Data.DignityLeftTime > 0;
		}
	}
}
