/*
 * Text label bound to the GymImproveRatioInfoTitle prefab. The caption string comes in through the
 * constructor and is pushed into the bound TextProperty.
 */
using System;

using EZData;

[Serializable]
public class GymImproveRatioInfoTitle : DynamicControl
{

    #region Properties

    /// <summary>
    /// Backing EZData property that the prefab binds to; Text reads and writes through it.
    /// </summary>
    private readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    #endregion Properties

    #region ClassMethods

    public GymImproveRatioInfoTitle(string text)
        : base("Gym/Dialog/GymImproveRatioInfoTitle")
    {
        Text = text;
    }

    #endregion ClassMethods
}
