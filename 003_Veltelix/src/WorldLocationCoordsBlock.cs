/*
 * Shows the current world location's coordinates as text: after the base controls are created,
 * SetLocationPosition formats Data.WorldLocationPoint through Helper.CoordToUIString into the
 * bound Text property.
 */
using Data;
using EZData;

public class WorldLocationCoordsBlock : DialogControl {

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public WorldLocationCoordsBlock ()
        : base( "World/LocationCoordsBlock" ) {
    }

    public Property<string> TextProperty {
        get { return _privateTextProperty; }
    }

    public string Text {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue( value ); }
    }

    protected override void CreateControls () {
        base.CreateControls();
        SetLocationPosition();
    }

    protected virtual void SetLocationPosition () {
        Text = Helper.CoordToUIString( Data.WorldLocationPoint, false );
    }

}
