/*
 * A bindable quest button that shows the user's soonest-expiring non-experience boost: its icon,
 * remaining time, and whether it is active, or a default icon when none applies. Init starts a
 * coroutine on PanelManager that refreshes these properties once per second from CoreBase.Game,
 * while press start and end toggle a click-effect flag. The refresh loop never ends on its own, so
 * calling Init twice runs two loops.
 */
using EZData;
using System.Collections;
using System.Linq;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class QuestButton : DynamicControl
{
    public QuestButton() : base(null)
    {
    }

    readonly Property<bool> _privateDisplayActiveBoostProperty = new Property<bool>();
    public Property<bool> DisplayActiveBoostProperty
    {
        get { return _privateDisplayActiveBoostProperty; }
    }


    public bool DisplayActiveBoost
    {
        get
        {
            return DisplayActiveBoostProperty.GetValue();
        }
        set
        {
            DisplayActiveBoostProperty.SetValue(value);
        }
    }

    readonly Property<bool> _privateDisplayDefaultIconProperty = new Property<bool>();
    public Property<bool> DisplayDefaultIconProperty
    {
        get { return _privateDisplayDefaultIconProperty; }
    }


    public bool DisplayDefaultIcon
    {
        get
        {
            return DisplayDefaultIconProperty.GetValue();
        }
        set
        {
            DisplayDefaultIconProperty.SetValue(value);
        }
    }

    readonly Property<string> _privateRemainingTimeProperty = new Property<string>();
    public Property<string> RemainingTimeProperty
    {
        get { return _privateRemainingTimeProperty; }
    }


    public string RemainingTime
    {
        get
        {
            return RemainingTimeProperty.GetValue();
        }
        set
        {
            RemainingTimeProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Icon path last loaded; UpdateData compares against it so SetImage runs only when the path
    /// changes, and since it starts null the first non-null path always loads.
    /// </summary>
    string _currentIconPath;

    readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
    public Property<Texture2D> IconTextureProperty
    {
        get { return _privateIconTextureProperty; }
    }


    public Texture2D IconTexture
    {
        get
        {
            return IconTextureProperty.GetValue();
        }
        set
        {
            IconTextureProperty.SetValue(value);
        }
    }


    private readonly EZData.Property<bool> _privateBoostsClickEffectEnableProperty = new EZData.Property<bool>();
    public EZData.Property<bool> BoostsClickEffectEnableProperty
    {
        get
        {
            return _privateBoostsClickEffectEnableProperty;
        }
    }

    public bool BoostsClickEffectEnable
    {
        get
        {
            return BoostsClickEffectEnableProperty.GetValue();
        }
        set
        {
            BoostsClickEffectEnableProperty.SetValue(value);
        }
    }
    public void Init()
    {
        DisplayActiveBoost = false;
        DisplayDefaultIcon = true;
        // The loop is hosted by PanelManager.Instance, so it stops only if that object is
        // destroyed or its GameObject deactivated.
        PanelManager.Instance.StartCoroutine(UpdateCoroutine());

        BoostsClickEffectEnable = false;

    }

    public void BoostsPressStart()
    {
        BoostsClickEffectEnable = true;
    }
    public void BoostsPressEnd()
    {
        BoostsClickEffectEnable = false;
    }

    IEnumerator UpdateCoroutine()
    {
        // Refreshes immediately, then after every second of scaled game time.
        while (true)
        {
            UpdateData();
            yield return new WaitForSeconds(1.0f);
        }
    }

    void UpdateData()
    {
        // Without a user, the properties keep their previous values.
        if (CoreBase.Game.User == null)
            return;

        if (CoreBase.Game.User.Boosts.Count == 0)
        {
            DisplayActiveBoost = false;
            DisplayDefaultIcon = true;
            return;
        }

        // Sorted ascending by RemainingTime, so the first boost kept has the least time left; for
        // example, with 30, 120 and 600 seconds where 30 is an experience boost, the one with 120
        // is picked.
        var orderedBoosts = from item in CoreBase.Game.User.Boosts.Values orderby item.RemainingTime select item;
        Data.BoostData latestBoostData = null;
        foreach(var boost in orderedBoosts)
        {
            // Any id numerically between Experience1 and Experience18 inclusive is skipped.
            if(boost.Id >= BoostType.Experience1 && boost.Id <= BoostType.Experience18)
            {
                continue;
            }

            latestBoostData = boost;
            break;
        }
        
        // With only experience boosts present, the default icon is shown.
        if (latestBoostData == null)
        {
            DisplayActiveBoost = false;
            DisplayDefaultIcon = true;
            return;
        }

        // A missing dictionary or icon entry returns early, leaving the previous icon, time and
        // visibility as they were.
        if (CoreBase.Game.Dictionary == null)
        {
            return;
        }

        if(!CoreBase.Game.Dictionary.BoostTypes.ContainsKey(latestBoostData.Id))
        {
            return;
        }
        string newIconPath = CoreBase.Game.Dictionary.BoostTypes[latestBoostData.Id].IconPath;
        if (newIconPath != _currentIconPath)
        {
            _currentIconPath = newIconPath;
            SetImage(IconTextureProperty, _currentIconPath);
        }

        RemainingTime = Helper.SecondsToString(latestBoostData.RemainingTime, " ");
        // A boost with zero or negative time left still shows its icon and time text, but with the
        // default-icon flag set instead of the active flag.
        var isActive = latestBoostData.RemainingTime > 0.0f;
        DisplayActiveBoost = isActive;
        DisplayDefaultIcon = !isActive;
    }
}
