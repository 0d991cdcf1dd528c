/*
 * Holds a bindable notification entry: its text, a present flag, lists of presents and armors, an
 * id and a sound name. The backing properties are private, so outside code reads and writes only
 * through the plain members, and each of those forwards to its property's GetValue or SetValue.
 * Expired is raised by DoExpired and does nothing when no handler is attached.
 */
using System.Collections.Generic;
using Braredex;

public class NotificatonItem : EZData.Context
{
    private EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
    private EZData.Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }

    private EZData.Property<bool> _privateIsPresentProperty = new EZData.Property<bool>();
    private EZData.Property<bool> IsPresentProperty
    {
        get
        {
            return _privateIsPresentProperty;
        }
    }
    
    /// <summary>
    /// Replacing the list calls SetValue; changing the contents of the held list in place does not.
    /// </summary>
    private EZData.Property<List<Data.PresentData>> _privatePresentsList = new EZData.Property<List<Data.PresentData>>();
    private EZData.Property<List<Data.PresentData>> PresentsListProperty
    {
        get
        {
            return _privatePresentsList;
        }
    }

    private EZData.Property<List<Data.ArmorData>> _privateArmorsListProperty = new EZData.Property<List<Data.ArmorData>>();
    private EZData.Property<List<Data.ArmorData>> ArmorsListProperty
    {
        get
        {
            return _privateArmorsListProperty;
        }
    }


    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public List<Data.PresentData> PresentsList
    {
        get { return PresentsListProperty.GetValue(); }
        set { PresentsListProperty.SetValue(value); }
    }

    public List<Data.ArmorData> ArmorsList
    {
        get { return ArmorsListProperty.GetValue(); }
        set { ArmorsListProperty.SetValue(value); }
    }

    public bool IsPresent
    {
        get { return IsPresentProperty.GetValue(); }
        set { IsPresentProperty.SetValue(value); }
    }

    /// <summary>
    /// Id and Sound are plain auto-properties and are not backed by a bindable property.
    /// </summary>
    public int Id { get; set; }

    public event EmptyHandler Expired;

    public void DoExpired()
    {
        if (Expired != null)
        {
            Expired();
        }
    }

    public string Sound { get; set; }
}
