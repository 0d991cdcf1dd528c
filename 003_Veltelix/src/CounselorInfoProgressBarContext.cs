/*
 * Shared base for the counselor info bars. It keeps the counselor and its current data and exposes
 * bindable visibility, fill fraction and current and max texts. The view calls Click, which
 * forwards to the overridable ClickHandler. Subclasses override UpdateData and call the base
 * first, so the data field and visibility are set, and then fill the bar. Clean is a hook that
 * subclasses use to drop subscriptions.
 */
using DictionaryInfo;
using EZData;

public abstract class CounselorInfoProgressBarContext : Context
{
	protected Counselor _counselor;
	/// <summary>
	/// Null when the counselor is not owned; subclasses test it before reading values.
	/// </summary>
	protected Data.CounselorData _counselorData;
	
	private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
	
	private readonly Property<float> _privateProgressValueProperty = new Property<float>();
	
	private readonly Property<string> _privateCurrentValueTextProperty = new Property<string>();
	
	private readonly Property<string> _privateMaxValueTextProperty = new Property<string>();
	public CounselorInfoProgressBarContext(Counselor counselor)
	{
		_counselor = counselor;
	}
	
	public Property<bool> VisibleProperty
	{
		get
		{
			return _privateVisibleProperty;
		}
	}
	
	public bool Visible
	{
		get
		{
			return VisibleProperty.GetValue();
		}
		set
		{
			VisibleProperty.SetValue(value);
		}
	}
	
	public Property<float> ProgressValueProperty
	{
		get
		{
			return _privateProgressValueProperty;
		}
	}
	
	public float ProgressValue
	{
		get
		{
			return ProgressValueProperty.GetValue();
		}
		set
		{
			ProgressValueProperty.SetValue(value);
		}
	}
	
	public Property<string> CurrentValueTextProperty
	{
		get
		{
			return _privateCurrentValueTextProperty;
		}
	}
	
	public string CurrentValueText
	{
		get
		{
			return CurrentValueTextProperty.GetValue();
		}
		set
		{
			CurrentValueTextProperty.SetValue(value);
		}
	}
	
	public Property<string> MaxValueTextProperty
	{
		get
		{
			return _privateMaxValueTextProperty;
		}
	}
	
	public string MaxValueText
	{
		get
		{
			return MaxValueTextProperty.GetValue();
		}
		set
		{
			MaxValueTextProperty.SetValue(value);
		}
	}
	
	public void Click()
	{
		ClickHandler();
	}
	
	public virtual void Clean()
	{
	}
	
	public virtual void UpdateData(Data.CounselorData counselorData)
	{
		_counselorData = counselorData;
		// Hidden when there is no data, though a subclass may set Visible again afterwards.
		Visible = _counselorData != null;
	}
	
	protected virtual void ClickHandler()
	{
	}
}
