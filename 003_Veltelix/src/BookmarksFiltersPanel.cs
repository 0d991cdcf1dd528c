/*
 * Keeps six checkbox states for the bookmark colour filter and reports them as one integer bitmask
 * through FilterClicked. Each public click method changes the checkboxes first and then calls
 * FilterClickedHandler. That handler rebuilds the mask from all six states and raises the event,
 * so every click and the setup in CreateControls produce one event. The All checkbox and the five
 * colour checkboxes stay consistent: toggling All sets every colour to the same value, and
 * checking the last colour by hand turns All back on.
 */
using EZData;

public class BookmarksFiltersPanel : DynamicControl
{
	/// <summary>
	/// Raised with the mask built by FilterClickedHandler: 1 for All plus one bit for each checked
	/// colour.
	/// </summary>
	public event ParameterHandler<int> FilterClicked;

	public BookmarksFiltersPanel()
		: base("BookmarksPanel/BookmarksFiltersBlock")
	{
	}

	private readonly EZData.Property<string> _privateAllSelectLabelProperty = new EZData.Property<string>();

	public EZData.Property<string> AllSelectLabelProperty
	{
		get
		{
			return _privateAllSelectLabelProperty;
		}
	}

	public string AllSelectLabel
	{
		get
		{
			return AllSelectLabelProperty.GetValue();
		}
		set
		{
			AllSelectLabelProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<bool> _privateCheckedFilterAllProperty = new EZData.Property<bool>();

	public EZData.Property<bool> CheckedFilterAllProperty
	{
		get
		{
			return _privateCheckedFilterAllProperty;
		}
	}

	public bool CheckedFilterAll
	{
		get
		{
			return CheckedFilterAllProperty.GetValue();
		}
		set
		{
			CheckedFilterAllProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<bool> _privateCheckedFilterRedProperty = new EZData.Property<bool>();

	public EZData.Property<bool> CheckedFilterRedProperty
	{
		get
		{
			return _privateCheckedFilterRedProperty;
		}
	}

	public bool CheckedFilterRed
	{
		get
		{
			return CheckedFilterRedProperty.GetValue();
		}
		set
		{
			CheckedFilterRedProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<bool> _privateCheckedFilterGreenProperty = new EZData.Property<bool>();

	public EZData.Property<bool> CheckedFilterGreenProperty
	{
		get
		{
			return _privateCheckedFilterGreenProperty;
		}
	}

	public bool CheckedFilterGreen
	{
		get
		{
			return CheckedFilterGreenProperty.GetValue();
		}
		set
		{
			CheckedFilterGreenProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<bool> _privateCheckedFilterPurpleProperty = new EZData.Property<bool>();

	public EZData.Property<bool> CheckedFilterPurpleProperty
	{
		get
		{
			return _privateCheckedFilterPurpleProperty;
		}
	}

	public bool CheckedFilterPurple
	{
		get
		{
			return CheckedFilterPurpleProperty.GetValue();
		}
		set
		{
			CheckedFilterPurpleProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<bool> _privateCheckedFilterOrangeProperty = new EZData.Property<bool>();

	public EZData.Property<bool> CheckedFilterOrangeProperty
	{
		get
		{
			return _privateCheckedFilterOrangeProperty;
		}
	}

	public bool CheckedFilterOrange
	{
		get
		{
			return CheckedFilterOrangeProperty.GetValue();
		}
		set
		{
			CheckedFilterOrangeProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<bool> _privateCheckedFilterBrownProperty = new EZData.Property<bool>();

	public EZData.Property<bool> CheckedFilterBrownProperty
	{
		get
		{
			return _privateCheckedFilterBrownProperty;
		}
	}

	public bool CheckedFilterBrown
	{
		get
		{
			return CheckedFilterBrownProperty.GetValue();
		}
		set
		{
			CheckedFilterBrownProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Last mask built by FilterClickedHandler; it stays 0 until CreateControls runs.
	/// </summary>
	private int _result;

	public int result
	{
		get
		{
			return _result;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AllSelectLabel = Language.Bookmarks_Dialog.All;
		// The panel opens with every filter checked, so the first event carries 1 + 2 + 4 + 8 + 16
		// + 32 = 63.
		CheckedFilterAll = true;
		CheckedFilterRed = CheckedFilterAll;
		CheckedFilterGreen = CheckedFilterAll;
		CheckedFilterPurple = CheckedFilterAll;
		CheckedFilterOrange = CheckedFilterAll;
		CheckedFilterBrown = CheckedFilterAll;
		// Raises FilterClicked once so listeners start from the full mask.
		FilterClickedHandler();
	}

	/// <summary>
	/// Rebuilds the mask from zero on every call. Bit value 1 is All, and the colour values 2, 4,
	/// 8, 16 and 32 equal 1 shifted left by that colour's BookmarkTypes code. Example: with Red and
	/// Purple checked and All unchecked, the mask is 2 + 8 = 10.
	/// </summary>
	private void FilterClickedHandler()
	{
		_result = 0;
		// All is only recomputed while it is off, so this handler never turns All off itself; the
		// colour click methods clear it before they toggle. Once all five colours are checked
		// again, All comes back on and the mask returns to 63.
		if (!CheckedFilterAll)
		{
			CheckedFilterAll = CheckedFilterRed && CheckedFilterGreen && CheckedFilterPurple && CheckedFilterOrange && CheckedFilterBrown;
		}
		if (CheckedFilterAll)
		{
			_result++;
		}
		if (CheckedFilterRed)
		{
			_result += 2;
		}
		if (CheckedFilterGreen)
		{
			_result += 4;
		}
		if (CheckedFilterPurple)
		{
			_result += 8;
		}
		if (CheckedFilterOrange)
		{
			_result += 16;
		}
		if (CheckedFilterBrown)
		{
			_result += 32;
		}
		// Having no subscribers is allowed; the mask is still kept in _result.
		if (FilterClicked != null)
		{
			FilterClicked(_result);
		}
	}

	public void FilterClickedAll()
	{
		CoreBase.LogWarning("FilterClickedAll");
		// Toggles All and copies the new value to every colour, so unchecking All clears
		// everything and yields mask 0.
		CheckedFilterAll = !CheckedFilterAll;
		CheckedFilterRed = CheckedFilterAll;
		CheckedFilterGreen = CheckedFilterAll;
		CheckedFilterPurple = CheckedFilterAll;
		CheckedFilterOrange = CheckedFilterAll;
		CheckedFilterBrown = CheckedFilterAll;
		FilterClickedHandler();
	}

	public void FilterClickedRed()
	{
		CoreBase.LogWarning("FilterClickedRed");
		// All is cleared before the toggle; FilterClickedHandler restores it if all five colours
		// end up checked.
		CheckedFilterAll = false;
		CheckedFilterRed = !CheckedFilterRed;
		FilterClickedHandler();
	}

	public void FilterClickedGreen()
	{
		CoreBase.LogWarning("FilterClickedGreen");
		// Same pattern as FilterClickedRed, applied to the green checkbox.
		CheckedFilterAll = false;
		CheckedFilterGreen = !CheckedFilterGreen;
		FilterClickedHandler();
	}

	public void FilterClickedPurple()
	{
		CoreBase.LogWarning("FilterClickedPurple");
		CheckedFilterAll = false;
		CheckedFilterPurple = !CheckedFilterPurple;
		FilterClickedHandler();
	}

	public void FilterClickedOrange()
	{
		CoreBase.LogWarning("FilterClickedOrange");
		CheckedFilterAll = false;
		CheckedFilterOrange = !CheckedFilterOrange;
		FilterClickedHandler();
	}

	public void FilterClickedBrown()
	{
		CoreBase.LogWarning("FilterClickedBrown");
		CheckedFilterAll = false;
		CheckedFilterBrown = !CheckedFilterBrown;
		FilterClickedHandler();
	}
}
