/*
 * A statistic row with a text value. Its child controls can be placed under a bound ContentRoot
 * object instead of the default content transform.
 */
using System;
using EZData;
using UnityEngine;

public class DetailTownStatisticValue : DetailTownStatisticItem
{
    // Properties
	private readonly Property<String> _privateValueProperty = new Property<String>();
    private readonly Property<GameObject> _privateContentRootProperty = new Property<GameObject>();

	public DetailTownStatisticValue(int index, string caption, string value, string detail = null, string prfabName = "DetailTownStatisticValue")
        : base(index, caption, detail, prfabName)
	{
        // The value is set after the base constructor, which has already applied caption, detail
        // and background.
        Value = value;
	}

	#region Fields
	
	public Property<String> ValueProperty
    {
        get{ return this._privateValueProperty; }
    }
	
	public String Value
	{
        get{ return this.ValueProperty.GetValue(); }
        set{ this.ValueProperty.SetValue(value); }
    }
	
    public Property<GameObject> ContentRootProperty
    {
        get{ return this._privateContentRootProperty; }
    }
	
	public GameObject ContentRoot
	{
        get{ return this.ContentRootProperty.GetValue(); }
        set { this.ContentRootProperty.SetValue(value); }
    }

    /// <summary>
    /// Unity's object-to-bool conversion treats a missing or destroyed ContentRoot as false. In
    /// that case children fall back to the base content transform.
    /// </summary>
    public override Transform ContentTransform
    {
        get
        {
            if (this.ContentRoot)
                return this.ContentRoot.transform;
             else
                return base.ContentTransform;
        }    
    }
	#endregion
}
