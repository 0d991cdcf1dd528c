/*
 * Binds the top resource bar: formatted totals for food, wood, iron, stone, silver and the user's
 * Money, plus short-lived floating labels for gains and losses. Init subscribes to city resource
 * changes, animated resource changes and gold animation events, hides every floating label, then
 * fills the totals once. Each change event rebuilds all totals from DataHelper. Each gain or loss
 * event waits NEXT_FRAME_DURATION, sets a coloured signed label, enables it, and disables it again
 * after _resourceAnimationDuration. Label text uses NGUI colour tags closed by [-].
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class ResourcesPanel : Context
{
    /// <summary>
    /// Delay passed to Helper.Wait before any floating label, gold or resource, is filled in and
    /// shown.
    /// </summary>
    private const float NEXT_FRAME_DURATION = 0.2f;
    /// <summary>
    /// Displayed totals set by UpdateResources; all except Donate carry a colour tag.
    /// </summary>
    private readonly Property<string> _privateFoodProperty = new Property<string>();
    private readonly Property<string> _privateIronProperty = new Property<string>();
    private readonly Property<string> _privateWoodProperty = new Property<string>();
    private readonly Property<string> _privateStoneProperty = new Property<string>();
    private readonly Property<string> _privateSilverProperty = new Property<string>();
    private readonly Property<string> _privateDonateProperty = new Property<string>();

    /// <summary>
    /// Floating food label and its visibility flag; the iron, wood, stone, silver and donate pairs
    /// below work the same way.
    /// </summary>
    private readonly Property<string> _privateAnimatedFoodProperty = new Property<string>();

    private readonly Property<bool> _privateAnimatedFoodEnabledProperty = new Property<bool>();

    private readonly Property<string> _privateAnimatedIronProperty = new Property<string>();

    private readonly Property<bool> _privateAnimatedIronEnabledProperty = new Property<bool>();

    private readonly Property<string> _privateAnimatedWoodProperty = new Property<string>();

    private readonly Property<bool> _privateAnimatedWoodEnabledProperty = new Property<bool>();

    private readonly Property<string> _privateAnimatedStoneProperty = new Property<string>();

    private readonly Property<bool> _privateAnimatedStoneEnabledProperty = new Property<bool>();

    private readonly Property<string> _privateAnimatedSilverProperty = new Property<string>();

    private readonly Property<bool> _privateAnimatedSilverEnabledProperty = new Property<bool>();

    /// <summary>
    /// Backs AnimatedDonate, which only GoldAnimationChanged fills.
    /// </summary>
    private readonly Property<string> _privateAnimatedAnimatedDonateProperty = new Property<string>();

    private readonly Property<bool> _privateAnimatedDonateEnabledProperty = new Property<bool>();

    /// <summary>
    /// How long a floating label stays enabled; it is read when each hide timer starts.
    /// </summary>
    private float _resourceAnimationDuration = 1.2f;

    public Property<string> FoodProperty
    {
        get { return _privateFoodProperty; }
    }

    public string Food
    {
        get { return FoodProperty.GetValue(); }
        set { FoodProperty.SetValue(value); }
    }

    public Property<string> IronProperty
    {
        get { return _privateIronProperty; }
    }

    public string Iron
    {
        get { return IronProperty.GetValue(); }
        set { IronProperty.SetValue(value); }
    }

    public Property<string> WoodProperty
    {
        get { return _privateWoodProperty; }
    }

    public string Wood
    {
        get { return WoodProperty.GetValue(); }
        set { WoodProperty.SetValue(value); }
    }

    public Property<string> StoneProperty
    {
        get { return _privateStoneProperty; }
    }

    public string Stone
    {
        get { return StoneProperty.GetValue(); }
        set { StoneProperty.SetValue(value); }
    }

    public Property<string> SilverProperty
    {
        get { return _privateSilverProperty; }
    }

    public string Silver
    {
        get { return SilverProperty.GetValue(); }
        set { SilverProperty.SetValue(value); }
    }

    public Property<string> DonateProperty
    {
        get { return _privateDonateProperty; }
    }

    public string Donate
    {
        get { return DonateProperty.GetValue(); }
        set { DonateProperty.SetValue(value); }
    }

    public Property<string> AnimatedFoodProperty
    {
        get { return _privateAnimatedFoodProperty; }
    }

    public string AnimatedFood
    {
        get { return AnimatedFoodProperty.GetValue(); }
        set { AnimatedFoodProperty.SetValue(value); }
    }

    public Property<bool> AnimatedFoodEnabledProperty
    {
        get { return _privateAnimatedFoodEnabledProperty; }
    }

    public bool AnimatedFoodEnabled
    {
        get { return AnimatedFoodEnabledProperty.GetValue(); }
        set { AnimatedFoodEnabledProperty.SetValue(value); }
    }

    public Property<string> AnimatedIronProperty
    {
        get { return _privateAnimatedIronProperty; }
    }

    public string AnimatedIron
    {
        get { return AnimatedIronProperty.GetValue(); }
        set { AnimatedIronProperty.SetValue(value); }
    }

    public Property<bool> AnimatedIronEnabledProperty
    {
        get { return _privateAnimatedIronEnabledProperty; }
    }

    public bool AnimatedIronEnabled
    {
        get { return AnimatedIronEnabledProperty.GetValue(); }
        set { AnimatedIronEnabledProperty.SetValue(value); }
    }

    public Property<string> AnimatedWoodProperty
    {
        get { return _privateAnimatedWoodProperty; }
    }

    public string AnimatedWood
    {
        get { return AnimatedWoodProperty.GetValue(); }
        set { AnimatedWoodProperty.SetValue(value); }
    }

    public Property<bool> AnimatedWoodEnabledProperty
    {
        get { return _privateAnimatedWoodEnabledProperty; }
    }

    public bool AnimatedWoodEnabled
    {
        get { return AnimatedWoodEnabledProperty.GetValue(); }
        set { AnimatedWoodEnabledProperty.SetValue(value); }
    }

    public Property<string> AnimatedStoneProperty
    {
        get { return _privateAnimatedStoneProperty; }
    }

    public string AnimatedStone
    {
        get { return AnimatedStoneProperty.GetValue(); }
        set { AnimatedStoneProperty.SetValue(value); }
    }

    public Property<bool> AnimatedStoneEnabledProperty
    {
        get { return _privateAnimatedStoneEnabledProperty; }
    }

    public bool AnimatedStoneEnabled
    {
        get { return AnimatedStoneEnabledProperty.GetValue(); }
        set { AnimatedStoneEnabledProperty.SetValue(value); }
    }

    public Property<string> AnimatedSilverProperty
    {
        get { return _privateAnimatedSilverProperty; }
    }

    public string AnimatedSilver
    {
        get { return AnimatedSilverProperty.GetValue(); }
        set { AnimatedSilverProperty.SetValue(value); }
    }

    public Property<bool> AnimatedSilverEnabledProperty
    {
        get { return _privateAnimatedSilverEnabledProperty; }
    }

    public bool AnimatedSilverEnabled
    {
        get { return AnimatedSilverEnabledProperty.GetValue(); }
        set { AnimatedSilverEnabledProperty.SetValue(value); }
    }

    public Property<string> AnimatedDonateProperty
    {
        get { return _privateAnimatedAnimatedDonateProperty; }
    }

    public string AnimatedDonate
    {
        get { return AnimatedDonateProperty.GetValue(); }
        set { AnimatedDonateProperty.SetValue(value); }
    }

    public Property<bool> AnimatedDonateEnabledProperty
    {
        get { return _privateAnimatedDonateEnabledProperty; }
    }

    public bool AnimatedDonateEnabled
    {
        get { return AnimatedDonateEnabledProperty.GetValue(); }
        set { AnimatedDonateEnabledProperty.SetValue(value); }
    }

    public void Init()
    {
        // Handlers are added without being removed, so Init should run once per panel. The final
        // UpdateResources fills the totals without waiting for a first change event.
        CoreBase.Game.CityManager.ResourcesChanged += ResourcesChangedHandler;
        CoreBase.Game.CityManager.ResourceAnimatedChanged += ResourcesAnimatedChangedHandler;
        CoreBase.Server.City.GoldAnimationChanged += GoldAnimationChanged;
        InitAnimatedResources();
        UpdateResources();
    }

    private void InitAnimatedResources()
    {
        // Every floating label starts hidden so that no empty or stale label is drawn before the
        // first event.
        AnimatedFoodEnabled = false;
        AnimatedIronEnabled = false;
        AnimatedWoodEnabled = false;
        AnimatedSilverEnabled = false;
        AnimatedStoneEnabled = false;
        AnimatedDonateEnabled = false;
    }

    private void ResourcesChangedHandler()
    {
        // Any resource change redraws all five totals and Money, not only the resource that
        // changed.
        UpdateResources();
    }

    private void GoldAnimationChanged(long value, bool isAdded)
    {
        // No pop-up while the GUI is missing or the top panel shows the alliance city, where the
        // alliance resources panel pops up instead.
        if (Ngui.gui == null || Ngui.gui.UpPanel.State == global::UpPanel.ALLIANCE_CITY_STATE) return;
        // A gain is drawn green with a plus sign and a loss red with a minus sign. For example,
        // 1500 added gives [00FF00]+, then the helper's text for 1500, then [-].
        string sign = isAdded ? "+" : "-";
        string color = isAdded ? "[00FF00]" : "[FF0000]";
        // The outer wait delays the label's appearance and the inner wait hides it. Overlapping
        // events share one label, so later text replaces earlier text, and the first hide timer to
        // fire switches the label off.
        Helper.Wait(NEXT_FRAME_DURATION, () =>
        {
            AnimatedDonate = color + sign + Helper.ConvertIntNumberToString(value, 10000, true) + "[-]";
            AnimatedDonateEnabled = true;
            Helper.Wait(_resourceAnimationDuration, () => { AnimatedDonateEnabled = false; });
        });
    }

    private void ResourcesAnimatedChangedHandler(CityResourceAnimatedEventData data)
    {
        // Same guard as GoldAnimationChanged.
        if (Ngui.gui == null || Ngui.gui.UpPanel.State == global::UpPanel.ALLIANCE_CITY_STATE) return;

        // Each resource in the event gets its own delayed update; the label text is built now,
        // before the delay.
        foreach (KeyValuePair<ResourceType, CityResourceAnimatedData> res in data.Resources)
        {
            string sign = res.Value.IsAdded ? "+" : "-";
            string color = res.Value.IsAdded ? "[00FF00]" : "[FF0000]";
            // The amount is cast to long, the same type GoldAnimationChanged passes to this
            // formatter.
            string value = color + sign + Helper.ConvertIntNumberToString((long)res.Value.Value, 10000, true) + "[-]";

            Helper.Wait(NEXT_FRAME_DURATION, () =>
            {
                // Resource types without a case here get no floating label.
                switch (res.Value.Id)
                {
                    case ResourceType.Food:
                        AnimatedFood = value;
                        AnimatedFoodEnabled = true;
                        Helper.Wait(_resourceAnimationDuration, () => { AnimatedFoodEnabled = false; });
                        break;
                    case ResourceType.Iron:
                        AnimatedIron = value;
                        AnimatedIronEnabled = true;
                        Helper.Wait(_resourceAnimationDuration, () => { AnimatedIronEnabled = false; });
                        break;
                    case ResourceType.Silver:
                        AnimatedSilver = value;
                        AnimatedSilverEnabled = true;
                        Helper.Wait(_resourceAnimationDuration, () => { AnimatedSilverEnabled = false; });
                        break;
                    case ResourceType.Stone:
                        AnimatedStone = value;
                        AnimatedStoneEnabled = true;
                        Helper.Wait(_resourceAnimationDuration, () => { AnimatedStoneEnabled = false; });
                        break;
                    case ResourceType.Wood:
                        AnimatedWood = value;
                        AnimatedWoodEnabled = true;
                        Helper.Wait(_resourceAnimationDuration, () => { AnimatedWoodEnabled = false; });
                        break;
                }
            });
        }
    }

    private void AnimateResources()
    {
    }

    private void UpdateResources()
    {
        // With no user yet, every total keeps its previous text.
        if (CoreBase.Game.User == null) return;
        // Food turns red instead of the neutral colour when CheckUnitResourceGain returns false.
        string foodColor = DataHelper.CheckUnitResourceGain() ? "[92907B]" : "[FF0000]";
        // Math.Floor drops any fraction before formatting; for example, 12345.9 is formatted as
        // 12345.
        Food = foodColor + Helper.ConvertDoubleNumberToString(Math.Floor(DataHelper.GetResourceCountInDouble(ResourceType.Food)), 10000) + "[-]";
        Wood = "[92907B]" + Helper.ConvertDoubleNumberToString(Math.Floor(DataHelper.GetResourceCountInDouble(ResourceType.Wood)), 10000) + "[-]";
        Iron = "[92907B]" + Helper.ConvertDoubleNumberToString(Math.Floor(DataHelper.GetResourceCountInDouble(ResourceType.Iron)), 10000) + "[-]";
        Stone = "[92907B]" + Helper.ConvertDoubleNumberToString(Math.Floor(DataHelper.GetResourceCountInDouble(ResourceType.Stone)), 10000) + "[-]";
        Silver = "[92907B]" + Helper.ConvertDoubleNumberToString(Math.Floor(DataHelper.GetResourceCountInDouble(ResourceType.Silver)), 10000) + "[-]";
        // Money uses the integer formatter with the extra true flag and carries no colour tag.
        Donate = Helper.ConvertIntNumberToString(CoreBase.Game.User.Money, 10000, true);
    }
}
