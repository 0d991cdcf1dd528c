/*
 * Fills a pooled icon-and-value widget for icon-type presents. SetPresent wraps the value in NGUI
 * color markup for Text and picks an icon name from the present type, and for resource production
 * from its resource. ClearView empties both fields before the item returns to the pool.
 */
using EZData;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

namespace NotificationPanel_v2
{
  public class NotificationIconPresent : NotificationPresentBase
  {
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public NotificationIconPresent()
      : base("NotificationsWidget/NotificationIconPresent")
    {
    }

    public Property<string> IconProperty
    {
      get
      {
        return this._privateIconProperty;
      }
    }

    public string Icon
    {
      get
      {
        return this.IconProperty.GetValue();
      }
      set
      {
        this.IconProperty.SetValue(value);
      }
    }

    public Property<string> TextProperty
    {
      get
      {
        return this._privateTextProperty;
      }
    }

    public string Text
    {
      get
      {
        return this.TextProperty.GetValue();
      }
      set
      {
        this.TextProperty.SetValue(value);
      }
    }

    /// <summary>
    /// Called by the pool on Drop, so a reused item shows nothing stale.
    /// </summary>
    public override void ClearView()
    {
      this.Text = string.Empty;
      this.Icon = string.Empty;
    }

    public override void SetPresent(PresentData present)
    {
      base.SetPresent(present);
      // A null present leaves the current text and icon in place.
      if (present == null)
        return;
      // The value is wrapped in the TextColor tag and closed with "[-]", which ends an NGUI color
      // span.
      this.Text = this.TextColor + Helper.FormatAwardValueWithSeparator(present.Value) + "[-]";
      switch (present.Type)
      {
        case PresentType.Counselor:
          // Counselor presents use one of two icons depending on IsCounselor.
          this.Icon = present.IsCounselor ? "shaman_xp" : "icon_01_xp_color";
          break;
        case PresentType.Gold:
          this.Icon = "resource_gold";
          break;
        case PresentType.ResourceProduction:
          // A resource type not listed leaves Icon unchanged, which is empty after ClearView.
          switch (present.Resource)
          {
            case ResourceType.Wood:
              this.Icon = "icon_18_wood_production_color";
              break;
            case ResourceType.Stone:
              this.Icon = "icon_19_stone_production_color";
              break;
            case ResourceType.Metal:
              this.Icon = "icon_20_metal_production_color";
              break;
            case ResourceType.Food:
              this.Icon = "icon_17_food_production_color";
              break;
            case ResourceType.Silver:
              this.Icon = "icon_21_silver_production_color";
              break;
          }
          break;
        case PresentType.VipScore:
          this.Icon = "icon_75_vip_points";
          break;
        case PresentType.LoveStatus:
          this.Icon = "loyalnost";
          break;
        case PresentType.Ffootprint:
          this.Icon = "doblest";
          break;
      }
    }
  }
}
