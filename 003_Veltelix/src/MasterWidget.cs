/*
 * Offers one-shot actions, each of which hides the widget and then acts. The actions switch to a
 * fresh account, log in to or out of Facebook, or open the maintenance or update dialogs. Others
 * strip visual parts from the locations in the active kingdom blocks: watchtower skins, domes,
 * shadows, and ally name decorations. Each of these walks every config of every active block, so
 * it affects only blocks that are loaded at that moment.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class MasterWidget : WidgetControl
{
    private EZData.Property<string> _privateFacebookButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> FacebookButtonTextProperty
    {
        get
        {
            return _privateFacebookButtonTextProperty;
        }
    }

    public string FacebookButtonText
    {
        get
        {
            return FacebookButtonTextProperty.GetValue();
        }
        set
        {
            FacebookButtonTextProperty.SetValue(value);
        }
    }

    protected override void Showed()
    {
        base.Showed();

        // The label reflects whether a Facebook token is stored, and it is refreshed each time the
        // widget is shown.
        FacebookButtonText = string.IsNullOrEmpty(CoreBase.Params.FacebookToken) ? "Login Facebook" : "Logout Facebook";
    }

    public void GenerateNewAccount()
    {
        Visible = false;
        // A new random GUID becomes the login id and the Facebook token is cleared; the profile is
        // saved before BeginGame is called.
        CoreBase.Params.LoginId = System.Guid.NewGuid().ToString();
        CoreBase.Params.FacebookToken = string.Empty;
        CoreBase.Game.SaveProfile();
        CoreBase.Instance.BeginGame();
    }

    public void Facebook()
    {
        Visible = false;
        // With no stored token this logs in; otherwise it logs out.
        if (string.IsNullOrEmpty(CoreBase.Params.FacebookToken))
        {
            CoreBase.Game.FacebookManager.Login();
        }
        else
        {   
            CoreBase.Game.FacebookManager.Logout(false);   
        }
    }

    public void MaintenancePanel()
    {
        PanelManager.ShowMaintenance();
        Visible = false;
    }

    public void UpdatePanel()
    {
        // Differs from UpdateRequiredPanel only in passing false as the second argument.
        PanelManager.ShowUpdate("market://details?id=com.braredex.vikings", false);
        Visible = false;
    }

    public void UpdateRequiredPanel()
    {
        PanelManager.ShowUpdate("market://details?id=com.braredex.vikings", true);
        Visible = false;
    }

    public void DisableSkins()
    {
        Visible = false;

        foreach (KingdomBlock block in KingdomView_v2.Instance.ActiveBlocks.Values)
        {
            foreach (var config in block.Config)
            {
                // Only watchtower locations with loaded data get their skin replaced, using a
                // fixed model path.
                if (config.Location.LocationData != null && config.Location.LocationData.Type == LocationType.Watchtower)
                {
                    config.Location.RequestNewSkin("world/locations/07/model_5");
                }
            }
        }
    }

    public void DisableDomes()
    {
        Visible = false;

        foreach (KingdomBlock block in KingdomView_v2.Instance.ActiveBlocks.Values)
        {
            foreach (var config in block.Config)
            {
                config.Location.DisableDome();
            }
        }
    }

    public void DisableShadows()
    {
        Visible = false;

        foreach (KingdomBlock block in KingdomView_v2.Instance.ActiveBlocks.Values)
        {
            foreach (var config in block.Config)
            {
                // Locations without a shadow object are skipped; the others have it deactivated,
                // not destroyed.
                if (config.Location._shadow == null)
                {
                    continue;
                }

                config.Location._shadow.gameObject.SetActive(false);
            }
        }
    }

    public void DisableAllyGerbs()
    {
        Visible = false;

        foreach (KingdomBlock block in KingdomView_v2.Instance.ActiveBlocks.Values)
        {
            foreach (var config in block.Config)
            {
                // Locations without a name UI are skipped; the others have their ally background
                // and decor objects deactivated.
                if (config.Location._nameUI == null)
                {
                    continue;
                }

                config.Location._nameUI.AllyBack.gameObject.SetActive(false);
                config.Location._nameUI.AllyDecor.gameObject.SetActive(false);
            }
        }
    }
}
