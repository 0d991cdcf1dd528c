/*
 * A text entry control whose preferred height follows both its wrapped label and the on-screen
 * keyboard. Each frame CheckState compares the current preferred height and label height with
 * cached values. When the label height changes, it resizes the background and re-anchors the child
 * widgets, and when anything changed the parent is asked to relay out. CurrentText is a bindable
 * property: SendClicked hands the trimmed text to Clicked subscribers and then clears it, and
 * AddMark inserts a tagged coordinate into the input.
 */
using UnityEngine;

public class InputFieldControl : DynamicControl
{
	protected UIWidget _background;

	protected UIWidget _inputBackground;

	private UIInputEx _input;

	private UILabelEx _label;

	private UIWidget _plusButton;

	private UIWidget _sendButton;

	private int _lastLabelHeight;

	private int _lastKeyboardHeight;

	/// <summary>
	/// True once the label has grown past LineCount lines, e.g. height 120 with lineHeight 20 and
	/// five lines (limit 100).
	/// </summary>
	private bool IsScrollRequired => _label.height > _label.lineHeight * LineCount;

	/// <summary>
	/// Label height capped to LineCount lines, so with lineHeight 20 and five lines a 140-pixel
	/// label reports 100; a zero lineHeight skips the cap and returns the raw height.
	/// </summary>
	protected int LabelHeight
	{
		get
		{
			int height = _label.height;
			if (Mathf.Approximately(_label.lineHeight, 0f))
			{
				return height;
			}
			return (int)Mathf.Min(height, _label.lineHeight * LineCount);
		}
	}

	public virtual int LineCount => 5;

	public override Point PreferableSize
	{
		get
		{
			// Background height plus the keyboard height, converted from screen pixels into panel
			// units by dividing by the panel scale; only Y is used.
			int num = (_background ? _background.height : 0) + (int)(KeyboardWrapper.Instance.KeyboardHeight / PanelManager.Instance.Scale);
			return new Point(0, num, 0);
		}
	}

	public EZData.Property<string> CurrentTextProperty
	{
		get;
	} = new EZData.Property<string>();

	public string CurrentText
	{
		get
		{
			return CurrentTextProperty.GetValue();
		}
		set
		{
			CurrentTextProperty.SetValue(value);
		}
	}

	public event ParameterHandler<string> Clicked;

	public event EmptyHandler AddMarkClicked;

	public int CharacterLimit
	{
		get
		{
			if (_input != null)
			{
				return _input.characterLimit;
			}
			return 0;
		}
	}

	public InputFieldControl(string prefabName = null)
		: base(string.IsNullOrEmpty(prefabName) ? "InputFieldEx" : prefabName)
	{
		CurrentText = string.Empty;
	}

	public void AddMarkClick()
	{
		if (this.AddMarkClicked != null)
		{
			this.AddMarkClicked();
		}
	}

	public virtual void SendClicked()
	{
		if (this.Clicked != null)
		{
			// Subscribers get the trimmed text, and the field is cleared afterwards whether or not
			// anyone is subscribed.
			this.Clicked(CurrentText.Trim());
		}
		CurrentText = string.Empty;
	}

	public override void Clean()
	{
		base.Clean();
		KeyboardWrapper.Instance.Hide();
	}

	public void AddMark(Point p)
	{
		if ((bool)_input)
		{
			// The point's three coordinates and its display text are wrapped in an mp tag, padded
			// with spaces so the marker does not merge with neighbouring words.
			string toInsert = $" [mp={p.X}:{p.Y}:{p.Z}]{Helper.CoordToUIString(p, true)}[/mp] ";
			_input.Insert(toInsert, false);
		}
	}

	public void Deactivate()
	{
		if ((bool)_input)
		{
			_input.OnDeselectEvent(false);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_background = FindAndGetComponentInChildren<UIWidget>("Tiles/Background");
		_inputBackground = FindAndGetComponentInChildren<UIWidget>("Tiles/Back");
		_input = ((bool)UIWidget ? UIWidget.GetComponentInChildren<UIInputEx>(true) : null);
		_label = ((!(_input != null)) ? null : _input.GetComponent<UILabelEx>());
		_plusButton = FindAndGetComponent<UIWidget>("Tiles/AddMark");
		_sendButton = FindAndGetComponent<UIWidget>("Tiles/Send");
		// Primes the cached heights and background size right after the widgets are found.
		CheckState();
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// A parent relayout happens only when CheckState reports a change.
		if (ParentPanel != null && CheckState())
		{
			Parent.Update();
		}
	}

	protected virtual void UpdateBackgroundHeight()
	{
		if ((bool)_background)
		{
			_background.height = LabelHeight + 30;
		}
	}

	private bool CheckState()
	{
		bool result = false;
		Point preferableSize = PreferableSize;
		// _lastKeyboardHeight caches the whole preferred height, which includes the background
		// height as well as the keyboard.
		if (preferableSize.Y != _lastKeyboardHeight)
		{
			_lastKeyboardHeight = preferableSize.Y;
			result = true;
		}
		if (_label != null && _label.height != _lastLabelHeight)
		{
			CoreBase.Log("CheckState: last height {0}, height {1}, label height {2}", _lastLabelHeight, _label.height, LabelHeight);
			_lastLabelHeight = _label.height;
			UpdateBackgroundHeight();
			result = true;
			if ((bool)_inputBackground)
			{
				_inputBackground.UpdateAnchors();
			}
			// Anchors are refreshed after the background resize so the buttons follow its new
			// edge.
			_plusButton.UpdateAnchors();
			_sendButton.UpdateAnchors();
		}
		return result;
	}

	public override void SetWeakVisible(bool visible)
	{
		base.SetWeakVisible(visible);
		if (!visible)
		{
			Deactivate();
		}
	}
}
