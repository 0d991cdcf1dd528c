/*
 * Shows shield status for the player's own resource locations through the bindable HasShield and
 * Time properties. UpdateView recomputes visibility and both values, and it runs on UpdateControls
 * and on every PerSecondUpdate, so the countdown refreshes each second. A click finds the
 * normal-direction march at the location's point for the city and opens the location shield panel
 * for it.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldLocationShieldBlock : DialogControl
{
    #region fields

    /// <summary>
    /// These are the backing stores for Time and HasShield; the public properties only wrap
    /// GetValue and SetValue on them, so bindings see each change.
    /// </summary>
    private readonly EZData.Property<string> _privateTimeProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateHasShieldProperty = new EZData.Property<bool>();

    #endregion
    #region properties

    public EZData.Property<string> TimeProperty
    {
        get
        {
            return _privateTimeProperty;
        }
    }

    public string Time
    {
        get
        {
            return TimeProperty.GetValue();
        }
        set
        {
            TimeProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> HasShieldProperty
    {
        get
        {
            return _privateHasShieldProperty;
        }
    }

    public bool HasShield
    {
        get
        {
            return HasShieldProperty.GetValue();
        }
        set
        {
            HasShieldProperty.SetValue(value);
        }
    }

    #endregion
    #region constructor

    public WorldLocationShieldBlock() : base("World/WorldLocationShieldBlock")
    {

    }

    #endregion
    #region event handling

    public void OnClick()
    {
        var march = DataHelper.GetMarchByPoint(
            Data.WorldLocationPoint, 
            Data.CityId, 
            MarchDirection.NORMAL);

        // If no march is at this point, the click does nothing and no panel opens.
        if (march == null)
        {
            return;
        }

        PanelManager.OpenLocationShieldPanel(march);
    }

    #endregion
    #region servise methods

    protected override void UpdateControls()
    {
        base.UpdateControls();
        UpdateView();
    }

    protected override void PerSecondUpdate()
    {
        base.PerSecondUpdate();
        UpdateView();
    }

    private void UpdateView()
    {
        if (Data == null)
        {
            return;
        }

        var locationData = Data.WorldLocation.Data;

        if (!DataHelper.IsMyResourceLocation(Data.WorldLocation))
        {
            Visible = false;

            return;
        }

        Visible = true;
        HasShield = Helper.HasBoost(locationData.Boosts, BoostType.SHIELD);

        if (HasShield)
        {
            // Time is rewritten only while a shield exists, so after expiry it keeps its last text
            // and only HasShield turning false marks the change.
            Time =
                Helper.SecondsToString(locationData.Boosts[BoostType.SHIELD].RemainingTime, " ");
        }
    }

    #endregion
}
