/*
 * Content of the application-update prompt. UpdateControls reads "isRequired" from Data, sets the
 * three button captions and builds the message in a StringBuilder: first the colour tag from
 * SetMainTextColor, then the lines from ConstructMessage. UpdateClick opens the "url" from Data
 * when present, and NoClick closes the panel. Both clicks write UpdateDialog's static flags, which
 * hold whether the prompt is open and whether it was declined.
 */
using System.Text;
using UnityEngine;

public class UpdateContent : DynamicControl
{
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateIsRequiredProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateUpdateButtonTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateYesButtonTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateNoButtonTextProperty = new EZData.Property<string>();

    public UpdateContent() : base("Maintenance/UpdateContent")
    {

    }

	#region Bindable properties

	public EZData.Property<string> TextProperty { get { return this._privateTextProperty; } }

	/// <summary>
	/// Gets or sets TextProperty value.
	/// </summary>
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

	public EZData.Property<bool> IsRequiredProperty { get { return this._privateIsRequiredProperty; } }

	/// <summary>
	/// Gets or sets IsRequiredProperty value.
	/// </summary>
	public bool IsRequired
	{
		get
		{
			return this.IsRequiredProperty.GetValue();
		}
		set
		{
			this.IsRequiredProperty.SetValue(value);
		}
	}

	public EZData.Property<string> UpdateButtonTextProperty { get { return this._privateUpdateButtonTextProperty; } }

	/// <summary>
	/// Gets or sets UpdateButtonTextProperty value.
	/// </summary>
	public string UpdateButtonText
	{
		get
		{
			return this.UpdateButtonTextProperty.GetValue();
		}
		set
		{
			this.UpdateButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> YesButtonTextProperty { get { return this._privateYesButtonTextProperty; } }

	/// <summary>
	/// Gets or sets YesButtonTextProperty value.
	/// </summary>
	public string YesButtonText
	{
		get
		{
			return this.YesButtonTextProperty.GetValue();
		}
		set
		{
			this.YesButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> NoButtonTextProperty { get { return this._privateNoButtonTextProperty; } }

	/// <summary>
	/// Gets or sets NoButtonTextProperty value.
	/// </summary>
	public string NoButtonText
	{
		get
		{
			return this.NoButtonTextProperty.GetValue();
		}
		set
		{
			this.NoButtonTextProperty.SetValue(value);
		}
	}

	#endregion

    /// <summary>
    /// The URL is opened only if Data has the key. IsOpened is cleared in every case, but the panel
    /// itself is not closed here.
    /// </summary>
    public void UpdateClick()
    {
		if(this.Data.Contain("url"))
            Application.OpenURL(this.Data.Get<string>("url"));

		UpdateDialog.IsOpened = false;
    }

    /// <summary>
    /// Closes the prompt, records that the user declined and marks it as no longer open.
    /// </summary>
    public void NoClick()
    {
		PanelManager.Back();
		UpdateDialog.IsNotUpdateClicked = true;
        UpdateDialog.IsOpened = false;
    }

	/// <summary>
	/// Appended at the very start, so all later text takes this colour. It returns the same
	/// builder, and a subclass may override it.
	/// </summary>
	protected virtual StringBuilder SetMainTextColor(StringBuilder str)
	{
		return str.Append("[dca653]");
	}

	/// <summary>
	/// The text is the common line, a blank line, one of two variant lines and a final blank line.
	/// A missing "isRequired" key counts as not required here.
	/// </summary>
	protected virtual void ConstructMessage(StringBuilder textStrs)
	{
		textStrs.AppendLine(LanguageDefaults.Update.CommonText);
        textStrs.AppendLine();
        if (this.Data.Contain("isRequired") && this.Data.Get<bool>("isRequired"))
		{
            textStrs.AppendLine(LanguageDefaults.Update.AdditionalTextWhenUpdateIsRequired);
        }
        else
		{
            textStrs.AppendLine(LanguageDefaults.Update.AdditionalTextWhenUpdateNotRequired);
        }
        textStrs.AppendLine();
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
		
		// Unlike ConstructMessage, this reads the key without checking Contain first.
		this.IsRequired = this.Data.Get<bool>("isRequired");
		
        this.UpdateButtonText = LanguageDefaults.Update.Update;
        this.YesButtonText = LanguageDefaults.Update.Yes;
        this.NoButtonText = LanguageDefaults.Update.No;


        StringBuilder textStrs = new StringBuilder();
		// The colour must be appended before the message so that it applies to the whole text.
		SetMainTextColor(textStrs);
		ConstructMessage(textStrs);
        this.Text = textStrs.ToString();
    }
}
