// Stand-in for NGUI (the UI asset): buttons, sliders, progress bars, inputs and lists hold their state and
// raise their event lists; nothing is drawn and no touch arrives but the ones the host sends.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A clickable object: OnClick runs the onClick list while the button is enabled.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool _enabled = true;

	public bool isEnabled
	{
		get { return _enabled && enabled; }
		set { _enabled = value; }
	}

	protected virtual void OnClick()
	{
		if (!isEnabled)
		{
			return;
		}
		EventDelegate.Execute(onClick);
	}
}

/// <summary>A bar showing a value from 0 to 1 on its foreground widget.</summary>
public class UIProgressBar : UIWidgetContainer
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom
	}
	/// <summary>Added to the thumb's place.</summary>
	public Vector3 thumbOffset;
	/// <summary>Measures the bar by its own widget instead of the foreground or background.</summary>
	public bool UseSelfBounds;

	[SerializeField]
	protected UIWidget mFG;
	[SerializeField]
	protected UIWidget mBG;
	[SerializeField]
	protected float mValue = 1f;
	[SerializeField]
	protected FillDirection mFill = FillDirection.LeftToRight;

	protected bool isHorizontal
	{
		get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; }
	}

	protected bool isInverted
	{
		get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; }
	}

	public FillDirection fillDirection
	{
		get { return mFill; }
		set { mFill = value; }
	}

	public virtual float value
	{
		get { return mValue; }
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (mValue == clamped)
			{
				return;
			}
			mValue = clamped;
			ForceUpdate();
		}
	}

	protected void Start()
	{
		OnStart();
		ForceUpdate();
	}

	protected virtual void OnStart()
	{
	}

	/// <summary>Shows the value on the foreground: a filled sprite's fill amount, else its drawn region.</summary>
	public virtual void ForceUpdate()
	{
		if (mFG == null)
		{
			return;
		}
		float shown = value;
		var sprite = mFG as UISprite;
		if (sprite != null && sprite.type == UISprite.Type.Filled)
		{
			sprite.fillDirection = isHorizontal ? UISprite.FillDirection.Horizontal : UISprite.FillDirection.Vertical;
			sprite.invert = isInverted;
			sprite.fillAmount = shown;
		}
		else if (isHorizontal)
		{
			mFG.drawRegion = isInverted ? new Vector4(1f - shown, 0f, 1f, 1f) : new Vector4(0f, 0f, shown, 1f);
		}
		else
		{
			mFG.drawRegion = isInverted ? new Vector4(0f, 1f - shown, 1f, 1f) : new Vector4(0f, 0f, 1f, shown);
		}
	}
}

/// <summary>A progress bar the player can drag.</summary>
public class UISlider : UIProgressBar
{
}

/// <summary>Base of the NGUI controls that hold no widget themselves.</summary>
public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>NGUI's input field (renamed UIInputBase in this project): holds its text; the selected field is static.</summary>
public class UIInputBase : MonoBehaviour
{
	public static UIInputBase selection;

	public UILabelBase label;
	public int characterLimit;

	[SerializeField]
	protected string mValue = "";

	public event System.EventHandler Changed;
	public event System.EventHandler InputSelected;
	public event System.EventHandler InputDeselected;

	public virtual string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (characterLimit > 0 && value.Length > characterLimit)
			{
				value = value.Substring(0, characterLimit);
			}
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			if (label != null)
			{
				label.text = value;
			}
			if (Changed != null)
			{
				Changed(this, System.EventArgs.Empty);
			}
		}
	}

	/// <summary>Adds the text at the caret (the end of the text here).</summary>
	public void Insert(string text, bool selectInserted)
	{
		value = mValue + text;
	}

	/// <summary>Selects the field, as tapping it would (there is no on-screen keyboard).</summary>
	public void ShowKeyboard()
	{
		OnSelect(true);
	}

	protected virtual void OnSelect(bool isSelected)
	{
		if (isSelected)
		{
			OnSelectEvent();
		}
		else
		{
			OnDeselectEvent(false);
		}
	}

	public void OnSelectEvent()
	{
		if (selection != null && selection != this)
		{
			selection.OnDeselectEvent(false);
		}
		selection = this;
		if (InputSelected != null)
		{
			InputSelected(this, System.EventArgs.Empty);
		}
	}

	public void OnDeselectEvent(bool submitted)
	{
		if (selection != this)
		{
			return;
		}
		selection = null;
		if (InputDeselected != null)
		{
			InputDeselected(this, System.EventArgs.Empty);
		}
	}

	protected virtual void OnDestroy()
	{
		if (selection == this)
		{
			selection = null;
		}
	}
}

/// <summary>A drop-down list: value is the chosen item; a change runs the onChange list.</summary>
public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
			{
				return;
			}
			mSelectedItem = value;
			UIPopupList previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}

/// <summary>Forwards the touch events of its object to a target object (drags, when onDrag is set).</summary>
public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;
	public bool onDrag;

	void OnDrag(Vector2 delta)
	{
		if (onDrag && target != null)
		{
			target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>Moves a target while its object is dragged.</summary>
public class UIDragObject : MonoBehaviour
{
	public Transform target;
}

/// <summary>The shared tooltip: holds the text being shown (null when hidden).</summary>
public class UITooltip : MonoBehaviour
{
	public static string text { get; private set; }

	public static void ShowText(string tooltipText)
	{
		text = string.IsNullOrEmpty(tooltipText) ? null : tooltipText;
	}
}
