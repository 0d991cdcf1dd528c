/*
 * Shows one scroll row for a reinforcement sent by the city. It keeps the ReinforceData from the
 * tab, and CreateControls fills bindable properties with the target location's name, the avatar or
 * wonder icon, the coordinates and the survived unit count. The row listens to
 * MarchManager.ReinforceChanged itself. An Update refreshes the count, and a Remove cleans this
 * row together with the control after it, which is normally the spacing the tab adds after each
 * row. DetailsClick passes the data to Clicked, and LocationClick moves the kingdom view to the
 * target point.
 */
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Texture2D = UnityEngine.Texture2D;
using Data;

public class CommandCenterGarrisonReinforceItem : DynamicControl
{
    public ParameterHandler<ReinforceData> Clicked;

    /// <summary>
    /// Every refresh reads this same instance again, so the count shows whatever it holds at that
    /// moment.
    /// </summary>
    private readonly ReinforceData _data;

    private readonly EZData.Property<string> _privateLocationNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privatePositionProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privatePositionXProperty = new EZData.Property<int>();
    private readonly EZData.Property<int> _privatePositionYProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateUnitCountProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();
    private readonly EZData.Property<Texture2D> _privateAvatarImageProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<string> _privateCoordsLabelProperty = new EZData.Property<string>();

    public CommandCenterGarrisonReinforceItem(ReinforceData data) : base("BuildingsPanel/CommandCenter/Garrisons/ReinforceItem")
    {
        _data = data;
    }

    public EZData.Property<string> LocationNameProperty { get { return _privateLocationNameProperty; } }
    public string LocationName
    {
        get { return LocationNameProperty.GetValue(); }
        set { LocationNameProperty.SetValue(value); }
    }

    /// <summary>
    /// Position can only be set. Setting it writes the display string from CoordToUIString and also
    /// the separate X and Y properties.
    /// </summary>
    public EZData.Property<string> PositionProperty { get { return _privatePositionProperty; } }
    public Point Position
    {
        set
        {
            PositionProperty.SetValue(Helper.CoordToUIString(value, true));
            PositionX = value.X;
            PositionY = value.Y;
        }
    }

    public EZData.Property<int> PositionXProperty { get { return _privatePositionXProperty; } }
    public int PositionX
    {
        get { return PositionXProperty.GetValue(); }
        set { PositionXProperty.SetValue(value); }
    }

    public EZData.Property<int> PositionYProperty { get { return _privatePositionYProperty; } }
    public int PositionY
    {
        get { return PositionYProperty.GetValue(); }
        set { PositionYProperty.SetValue(value); }
    }

    public EZData.Property<string> UnitCountProperty { get { return _privateUnitCountProperty; } }
    public string UnitCount
    {
        get { return UnitCountProperty.GetValue(); }
        set { UnitCountProperty.SetValue(value); }
    }

    public EZData.Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> AvatarImageProperty { get { return _privateAvatarImageProperty; } }
    public Texture2D AvatarImage
    {
        get { return AvatarImageProperty.GetValue(); }
        set { AvatarImageProperty.SetValue(value); }
    }

    public EZData.Property<string> CoordsLabelProperty { get { return _privateCoordsLabelProperty; } }
    public string CoordsLabel
    {
        get { return CoordsLabelProperty.GetValue(); }
        set { CoordsLabelProperty.SetValue(value); }
    }

    public void PressStart()
    {
        ClickEffectEnable = true;        
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public void DetailsClick()
    {
        if (Clicked != null) Clicked(_data);        
    }

    public void LocationClick()
    {
        CoreBase.Game.KingdomManager.NavigateToLocation(_data.User.Location.Point);
    }

    /// <summary>
    /// The subscription is made here rather than in the constructor and is removed in Clean. A
    /// wonder location takes its name from the localized type name and its icon from the wonder of
    /// its kingdom. Any other location uses the player's location name and loads the player's
    /// avatar.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        CoreBase.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
        LocationData location = _data.User.Location;
        if (location.IsWonder)
        {
            LocationName = Language.Locations.Name[(int)location.Type].Value;
            DictionaryInfo.Wonder wonder = DataHelper.GetWonderByKingdom(location.KingdomId);
            SetImage(AvatarImageProperty, wonder.EmailIconSmall, false);
        }
        else
        {
            LocationName = location.Name;
            Helper.LoadUserAvatar(_data.User, AvatarImageProperty);
        }

        Position = location.Point;
        CoordsLabel = Language.Bookmarks_Dialog.Coordinates;
        UnitCount = Helper.FormatNumberWithSeparator((double)_data.SurvivedUnitCount, ",", false);

	}

    public override void Clean()
    {
        base.Clean();
		CoreBase.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
    }

    /// <summary>
    /// Reacts only to events for Data's city that list this row's key. Update rewrites the unit
    /// count. Remove cleans the next sibling first and then this row.
    /// </summary>
    private void ReinforceChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (Data == null) return;
        if (cityId != Data.CityId) return;
        if (!list.Contains(_data.Key)) return;
        if (type == UpdateTypes.Update) UnitCount = Helper.FormatNumberWithSeparator((double)_data.SurvivedUnitCount, ",", false);
        if (type == UpdateTypes.Remove)
        {
            var sibling = NextSibling;
            if (sibling != null) sibling.Clean();
            Clean();
        }
    }
}
