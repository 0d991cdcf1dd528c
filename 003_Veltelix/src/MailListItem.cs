/*
 * Displays one mail row whose checkbox, nickname, message, date, unread and press-effect values
 * are bindable properties. Each property has a plain accessor that reads and writes through it.
 * Clicks and checkbox toggles are forwarded to the MailSelected and MailChecked events, which the
 * owning list handles. Row content is refreshed through the UpdateData hook on creation and on
 * each UpdateMail call, and Clean drops both event subscriber lists.
 */
using Data;
using EZData;
using UnityEngine;

public class MailListItem : ControlWithAvatar
{
    private Transform _content;

	/// <summary>
	/// Each value lives in a Property&lt;bool&gt; or Property&lt;string&gt; exposed for binding,
	/// and the matching plain property only reads and writes through it. Changes made in code
	/// therefore reach anything bound to the property.
	/// </summary>
	private readonly Property<bool> _privateIsCheckedProperty = new Property<bool>();
	public Property<bool> IsCheckedProperty
	{
		get { return this._privateIsCheckedProperty; }
	}
	public bool IsChecked
	{
		get { return this.IsCheckedProperty.GetValue(); }
		set { this.IsCheckedProperty.SetValue(value); }
	}

	private readonly Property<string> _privateNicknameProperty = new Property<string>();
	public Property<string> NicknameProperty
	{
		get { return this._privateNicknameProperty; }
	}
	public string Nickname
	{
		get { return this.NicknameProperty.GetValue(); }
		set { this.NicknameProperty.SetValue(value); }
	}

	private readonly Property<string> _privateLastMessageProperty = new Property<string>();
	public Property<string> LastMessageProperty
	{
		get { return this._privateLastMessageProperty; }
	}
	public string LastMessage
	{
		get { return this.LastMessageProperty.GetValue(); }
		set { this.LastMessageProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateIsInMessageProperty = new Property<bool>();
	public Property<bool> IsInMessageProperty
	{
		get { return this._privateIsInMessageProperty; }
	}
	public bool IsInMessage
	{
		get { return this.IsInMessageProperty.GetValue(); }
		set { this.IsInMessageProperty.SetValue(value); }
	}

	private readonly Property<string> _privateDateTimeTextProperty = new Property<string>();
	public Property<string> DateTimeTextProperty
	{
		get { return this._privateDateTimeTextProperty; }
	}
	public string DateTimeText
	{
		get { return this.DateTimeTextProperty.GetValue(); }
		set { this.DateTimeTextProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateUnreadProperty = new Property<bool>();
	public Property<bool> UnreadProperty
	{
		get { return this._privateUnreadProperty; }
	}
	public bool Unread
	{
		get { return this.UnreadProperty.GetValue(); }
		set { this.UnreadProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	public Property<bool> ClickEffectEnableProperty
	{
		get { return this._privateClickEffectEnableProperty; }
	}
	public bool ClickEffectEnable
	{
		get { return this.ClickEffectEnableProperty.GetValue(); }
		set { this.ClickEffectEnableProperty.SetValue(value); }
	}

	private readonly Property<string> _privateDateTextProperty = new Property<string>();
	public Property<string> DateTextProperty
	{
		get { return this._privateDateTextProperty; }
	}
	public string DateText
	{
		get { return this.DateTextProperty.GetValue(); }
		set { this.DateTextProperty.SetValue(value); }
	}

	private readonly Property<string> _privateTimeTextProperty = new Property<string>();
	public Property<string> TimeTextProperty
	{
		get { return this._privateTimeTextProperty; }
	}
	public string TimeText
	{
		get { return this.TimeTextProperty.GetValue(); }
		set { this.TimeTextProperty.SetValue(value); }
	}

    /// <summary>
    /// Protected, so rows are created only through derived types, which choose the prefab and pass
    /// the mail shown.
    /// </summary>
    protected MailListItem(MailData mail, string prefabName) : base(prefabName)
    {
        this.IsFlexibleWidth = true;
        this.Mail = mail;
    }

    /// <summary>
    /// The state is flipped before MailChecked fires, so handlers counting checked rows already see
    /// the new value.
    /// </summary>
    public void CheckClick()
    {
        this.IsChecked = !this.IsChecked;
        if (this.MailChecked != null)
        {
            this.MailChecked(this);
        }
    }

    /// <summary>
    /// Without a subscriber, the click does nothing, and no sound is played.
    /// </summary>
    public void Click()
    {
        if (this.MailSelected == null)
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("click_base");
        this.MailSelected(this);
    }

    /// <summary>
    /// The press effect is on only between PressStart and PressEnd.
    /// </summary>
    public void PressStart()
    {
        this.ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        this.ClickEffectEnable = false;
    }

    public event ParameterHandler<MailListItem> MailSelected;
	public event ParameterHandler<MailListItem> MailChecked;

	public MailData Mail
	{
		get;
		protected set;
	}

	/// <summary>
	/// The base version re-runs UpdateData from the current Mail; the passed data is not stored
	/// here.
	/// </summary>
	public virtual void UpdateMail(MailData mail)
	{
		UpdateData();
	}

	/// <summary>
	/// Activates or deactivates the whole instance game object.
	/// </summary>
	public void SetContentVisible(bool visible)
	{
		Instance.gameObject.SetActive(visible);
	}

    public override void Clean()
	{
		base.Clean();
		MailSelected = null;
		MailChecked = null;
	}

	/// <summary>
	/// UpdateData runs after the base controls exist, so the content it writes has somewhere to go.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateData();
	}

	protected virtual void UpdateData()
	{
	}
    
	protected virtual void UpdateDateTime()
	{
		// Local time as hours:minutes, then day/month/four-digit year.
		DateTimeText = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yyyy}", Mail.Date.ToLocalTime());
	}
}
