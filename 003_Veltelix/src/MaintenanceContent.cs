/*
 * Body of the maintenance dialog. On each update it builds the reason text behind an NGUI colour
 * tag and fills in the restart button caption. The restart button calls back into the core to
 * begin the game again.
 */
using System.Text;

public class MaintenanceContent : DynamicControl
{
	public MaintenanceContent() : base("Maintenance/MaintenanceContent")
	{
	}

	public EZData.Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ButtonRestartTextProperty
	{
		get
		{
			return this._privateButtonRestartTextProperty;
		}
	}

	public string ButtonRestartText
	{
		get
		{
			return this.ButtonRestartTextProperty.GetValue();
		}
		set
		{
			this.ButtonRestartTextProperty.SetValue(value);
		}
	}

	public void RestartClick()
	{
		CoreBase.Instance.BeginGame();
	}

	/// <summary>
	/// Prefixes an NGUI hex colour tag; subclasses can override it to change the colour.
	/// </summary>
	protected virtual StringBuilder SetMainTextColor(StringBuilder str)
	{
		return str.Append("[dca653]");
	}

	protected virtual StringBuilder SetSecondaryTextColor(StringBuilder str)
	{
		return str.Append("[ffe49c]");
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		StringBuilder str = new StringBuilder();
		// The colour tag goes in before the text so that it tints the whole message.
		this.SetMainTextColor(str);
		str.Append(global::LanguageDefaults.GameMaintenance.ReasonGameMaintenance_Text);
		this.Text = str.ToString();
		this.ButtonRestartText = global::LanguageDefaults.Common.Restart;
	}

	/// <summary>
	/// Gives whole hours and leftover minutes and drops the seconds. For example, 3725 gives 1 hour
	/// and (3725 - 3600) / 60 = 2 minutes; under an hour only minutes are shown.
	/// </summary>
	private static string SecondsToString(int seconds)
	{
		int num = seconds / 3600;
		int num2 = (seconds - num * 3600) / 60;
		if (num > 0)
		{
			return string.Format("{0} {1} {2} {3}", new object[]
			{
				num,
				global::LanguageDefaults.Common.TimerHour,
				num2,
				global::LanguageDefaults.Common.TimerMinute
			});
		}
		return string.Format("{0} {1}", num2, global::LanguageDefaults.Common.TimerMinute);
	}

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateButtonRestartTextProperty = new EZData.Property<string>();
}
