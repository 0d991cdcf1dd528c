/*
 * A row control on the "EnemyPlayerPanel/StatsMainBlockItem" layout that shows a name and a value
 * through bindable strings set in the constructor. Clicked forwards to the Click delegate.
 */
using EZData;
using UnityEngine;

public class StatsMainBlockItem : DynamicControl
{
    /// <summary>
    /// Optional; while it is null, Clicked does nothing. StatsMainBlock assigns it only for the
    /// City row.
    /// </summary>
    public EmptyHandler Click;

    public StatsMainBlockItem(string name, string value) : base("EnemyPlayerPanel/StatsMainBlockItem")
    {
        Name = name;
        Value = value;
    }

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }


    private readonly Property<string> _privateValueProperty = new Property<string>();
    public Property<string> ValueProperty
    {
        get { return _privateValueProperty; }
    }

    public string Value
    {
        get { return ValueProperty.GetValue(); }
        set { ValueProperty.SetValue(value); }
    }

    public void Clicked()
    {
        if (Click != null)
            Click();
    }
}
