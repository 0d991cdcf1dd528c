/*
 * Search field control that filters contact data by name and raises OnSearch when a search should
 * run. With useOnChange set, every change to SearchText fires OnSearch and SearchClick does
 * nothing; without it, only SearchClick fires. Apply filters a collection through IsMatch using
 * the configured SearchType. It then enables the search button only when something matched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Data;

public class SearchContactControl : DynamicControl
{
    public enum SearchType
    {
        StartWith,
        StartWithIgnoreCase,
        Contains,
        ContainsIgnoreCase
    }

    public event EmptyHandler OnSearch;

    private bool _useOnChange;
    /// <summary>
    /// When true, the SearchButtonEnable setter ignores false, so the button starts enabled and
    /// stays enabled.
    /// </summary>
    private bool _searchButttonEnableAlways;
    private SearchType _searchType;

    private readonly EZData.Property<string> _privateSearchButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> SearchButtonTextProperty
    {
        get { return _privateSearchButtonTextProperty; }
    }

    public string SearchButtonText
    {
        get { return SearchButtonTextProperty.GetValue(); }
        set { SearchButtonTextProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<bool> _privateSearchButtonEnableProperty = new EZData.Property<bool>(true);
    public EZData.Property<bool> SearchButtonEnableProperty
    {
        get { return _privateSearchButtonEnableProperty; }
    }

    public bool SearchButtonEnable
    {
        get { return SearchButtonEnableProperty.GetValue(); }
        set
        {
            if (_searchButttonEnableAlways && !value)
            {
                return;
            }
            SearchButtonEnableProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateSearchTextProperty = new EZData.Property<string>(String.Empty);
    public EZData.Property<string> SearchTextProperty
    {
        get { return _privateSearchTextProperty; }
    }

    public string SearchText
    {
        get { return SearchTextProperty.GetValue(); }
        set { SearchTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateIsVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsVisibleProperty
    {
        get { return _privateIsVisibleProperty; }
    }

    public bool IsVisible
    {
        get { return IsVisibleProperty.GetValue(); }
        set { IsVisibleProperty.SetValue(value); }
    }

    public SearchContactControl(bool useOnChange = true, bool searchButttonEnableAlways = true, SearchType searchType = SearchType.StartWithIgnoreCase) : base("BlackListPannel/SearchField")
    {
        _useOnChange = useOnChange;
        _searchButttonEnableAlways = searchButttonEnableAlways;
        _searchType = searchType;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        SearchButtonText = Language.Common.Search;
        // The handler subscribed here is removed in Clean, so a cleaned control no longer raises
        // OnSearch from text edits.
        SearchTextProperty.OnChange += SearchTextPropertyChangeHandler;
    }

    public override void Clean()
    {
        base.Clean();

        SearchTextProperty.OnChange -= SearchTextPropertyChangeHandler;
    }

    private void SearchTextPropertyChangeHandler()
    {
        if (_useOnChange)
        {
            FireOnSearch();
        }
    }

    public void SearchClick()
    {
        if (!_useOnChange)
        {
            FireOnSearch();
        }
    }

    private void FireOnSearch()
    {
        if (OnSearch != null)
        {
            OnSearch();
        }
    }

    /// <summary>
    /// An empty search matches everything, even a null or empty name. A non-empty search never
    /// matches a null or empty name, which also keeps IsMatchInternal from receiving null.
    /// </summary>
    public virtual bool IsMatch(string str)
    {
        return String.IsNullOrEmpty(SearchText) || (!String.IsNullOrEmpty(str) && IsMatchInternal(str));
    }

    protected virtual bool IsMatchInternal(string str)
    {
        // Example with search text "an": StartWithIgnoreCase matches "Anna" but not "Dan", while
        // ContainsIgnoreCase matches both. The starts-with modes compare with the current culture;
        // the contains modes use the invariant culture.
        switch (_searchType)
        {
            case SearchType.StartWith:
                return str.StartsWith(SearchText, StringComparison.CurrentCulture);
            case SearchType.StartWithIgnoreCase:
                return str.StartsWith(SearchText, StringComparison.CurrentCultureIgnoreCase);
            case SearchType.Contains:
                return CultureInfo.InvariantCulture.CompareInfo.IndexOf(str, SearchText) != -1;
            case SearchType.ContainsIgnoreCase:
                return CultureInfo.InvariantCulture.CompareInfo.IndexOf(str, SearchText, CompareOptions.IgnoreCase) != -1;
            default:
                throw new ArgumentException(String.Format("Unknown SearchType {0}", _searchType));
        }
    }
    
    public ICollection<T> Apply<T>(ICollection<T> all, bool search) where T : IContactData
    {
        ICollection<T> result;

        if (!search)
        {
            // With searching off, this clears the text and returns the same collection instance
            // that was passed in, not a copy.
            SearchText = String.Empty;
            result = all;
        }
        else
        {
            // Matching elements are copied in enumeration order into a new list sized for the
            // worst case, where every element matches.
            result = new List<T>(all.Count);

            foreach (var elem in all)
            {
                if (!IsMatch(elem.Name))
                {
                    continue;
                }

                result.Add(elem);
            }
        }

        // An empty result asks to disable the button; with the always-enabled flag set, the setter
        // ignores this.
        SearchButtonEnable = result.Count > 0;

        return result;
    }
}
