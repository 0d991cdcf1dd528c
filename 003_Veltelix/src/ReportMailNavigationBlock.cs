/*
 * Navigation bar for a report view that raises previous, next and delete events, with bound flags
 * for the buttons' enabled state.
 */
using EZData;

public class ReportMailNavigationBlock : DynamicControl
{
	/// <summary>
	/// Copied to DeleteLabel in CreateControls, so changes made before then take effect and later
	/// ones need DeleteLabel set directly.
	/// </summary>
	public string DeleteString = Language.Common.DeleteReport;

	public ReportMailNavigationBlock() : base("Mail/Report/Navigation")
	{ }

	private readonly Property<string> _privateDeleteLabelProperty = new Property<string>();
	public Property<string> DeleteLabelProperty
	{
		get { return _privateDeleteLabelProperty; }
	}

	public string DeleteLabel
	{
		get { return DeleteLabelProperty.GetValue(); }
		set { DeleteLabelProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateIsPrevEnabledProperty = new Property<bool>();
	public Property<bool> IsPrevEnabledProperty
	{
		get { return _privateIsPrevEnabledProperty; }
	}

	public bool IsPrevEnabled
	{
		get { return IsPrevEnabledProperty.GetValue(); }
		set { IsPrevEnabledProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateIsNextEnabledProperty = new Property<bool>();
	public Property<bool> IsNextEnabledProperty
	{
		get { return _privateIsNextEnabledProperty; }
	}

	public bool IsNextEnabled
	{
		get { return IsNextEnabledProperty.GetValue(); }
		set { IsNextEnabledProperty.SetValue(value); }
	}

	/// <summary>
	/// Nothing in this class sets this flag or the two above; owners set them for binding.
	/// </summary>
	private readonly Property<bool> _privateRemoveIsDisabledProperty = new Property<bool>();
	public Property<bool> RemoveIsDisabledProperty
	{
		get { return _privateRemoveIsDisabledProperty; }
	}

	public bool RemoveIsDisabled
	{
		get { return RemoveIsDisabledProperty.GetValue(); }
		set { RemoveIsDisabledProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DeleteLabel = DeleteString;
	}

	public event EmptyHandler PrevClicked;
	public event EmptyHandler NextClicked;
	public event EmptyHandler RemoveClicked;

	/// <summary>
	/// Each click handler plays the click sound and raises its event only when someone has
	/// subscribed; with no subscriber the click neither plays a sound nor does anything else.
	/// </summary>
	public void PrevClick()
	{
		if (PrevClicked != null)
		{
			SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
			PrevClicked();
		}
	}

	public void NextClick()
	{
		if (NextClicked != null)
		{
			SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
			NextClicked();
		}
	}

	public void RemoveClick()
	{
		if (RemoveClicked != null)
		{
			SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
			RemoveClicked();
		}
	}
}
