/*
 * Declares the bindable half of ConnectionErrorContent: one EZData.Property per displayed value,
 * each fronted by a plain property that reads through GetValue and writes through SetValue. The
 * prefab binds to the ...Property members, while the Backend half assigns the plain properties in
 * CreateControls, so every value set there reaches the prefab through the same property object.
 * The backing fields are readonly, so the objects the prefab binds to are never replaced after
 * construction.
 */
using EZData;
using UnityEngine;

/// <summary>
/// View model of connection error block. Makes possible to connect prefab <-> data from backend
/// (without code)
/// </summary>
public partial class ConnectionErrorContent
{
    #region Declare EZevent variables and event actions

    /// <summary>
    /// Backing stores, one per bound value; these are the objects the prefab's bindings attach to.
    /// </summary>
    private readonly EZData.Property<string> _privateSupportCaptionProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateRestartCaptionProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateErrorCodeTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateErrorMessageTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateErrorDescriptionTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateErrorCodeVisibleProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateErrorMessageVisibleProperty = new EZData.Property<bool>();

    /// <summary>
    /// Holds a position rather than text; the Backend sets it to (0, -47) or (0, -75) depending on
    /// whether the message line is visible.
    /// </summary>
    private readonly EZData.Property<Vector3> _privatePositionCodeProperty = new EZData.Property<Vector3>();

    #endregion

    #region Define class properties (connect to EZevent properties)

    /// <summary>
    /// Returns the property object itself for binding; SupportCaption reads and writes through this
    /// same object.
    /// </summary>
    public EZData.Property<string> SupportCaptionProperty
    {
        get
        {
            return _privateSupportCaptionProperty;
        }
    }
    public string SupportCaption
    {
        get
        {
            return SupportCaptionProperty.GetValue();
        }

        set
        {
            SupportCaptionProperty.SetValue(value);
        }
    }

    public EZData.Property<string> RestartCaptionProperty
    {
        get
        {
            return _privateRestartCaptionProperty;
        }
    }
    public string RestartCaption
    {
        get
        {
            return RestartCaptionProperty.GetValue();
        }

        set
        {
            RestartCaptionProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ErrorCodeTextProperty
    {
        get
        {
            return _privateErrorCodeTextProperty;
        }
    }

    public string ErrorCodeText
    {
        get
        {
            return ErrorCodeTextProperty.GetValue();
        }

        set
        {
            ErrorCodeTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Named ErrorCodeMessageProperty but backed by the error message field, so a binding for
    /// ErrorMessageText must use this name.
    /// </summary>
    public EZData.Property<string> ErrorCodeMessageProperty
    {
        get
        {
            return _privateErrorMessageTextProperty;
        }
    }

    /// <summary>
    /// Holds the additional message after the Backend replaced its line breaks with spaces, or null
    /// when the Backend read null.
    /// </summary>
    public string ErrorMessageText
    {
        get
        {
            return ErrorCodeMessageProperty.GetValue();
        }

        set
        {
            ErrorCodeMessageProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ErrorDescriptionTextProperty
    {
        get
        {
            return _privateErrorDescriptionTextProperty;
        }
    }

    public string ErrorDescriptionText
    {
        get
        {
            return ErrorDescriptionTextProperty.GetValue();
        }

        set
        {
            ErrorDescriptionTextProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> ErrorCodeVisibleProperty
    {
        get
        {
            return _privateErrorCodeVisibleProperty;
        }
    }

    /// <summary>
    /// Set true by the Backend only when the incoming error code is non-empty.
    /// </summary>
    public bool ErrorCodeVisible
    {
        get
        {
            return ErrorCodeVisibleProperty.GetValue();
        }

        set
        {
            ErrorCodeVisibleProperty.SetValue(value);
        }
    }




    public EZData.Property<bool> ErrorMessageVisibleProperty
    {
        get
        {
            return _privateErrorMessageVisibleProperty;
        }
    }

    /// <summary>
    /// Mirrors whether ErrorMessageText is non-empty after line breaks are flattened.
    /// </summary>
    public bool ErrorMessageVisible
    {
        get
        {
            return ErrorMessageVisibleProperty.GetValue();
        }

        set
        {
            ErrorMessageVisibleProperty.SetValue(value);
        }
    }



    public EZData.Property<Vector3> PositionCodeProperty
    {
        get
        {
            return _privatePositionCodeProperty;
        }
    }

    /// <summary>
    /// Assign a whole Vector3 to update the binding; the getter returns a copy of the struct.
    /// </summary>
    public Vector3 PositionCode
    {
        get
        {
            return PositionCodeProperty.GetValue();
        }

        set
        {
            PositionCodeProperty.SetValue(value);
        }
    }

    #endregion
}
