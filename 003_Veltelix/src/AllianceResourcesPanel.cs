/*
 * Keeps bindable display strings for the alliance city's food, wood, iron, stone, silver and act
 * counts, plus a temporary change text and an on/off flag for each of the six. Init subscribes to
 * alliance city changes and location changes, clears every flag, then fills the counts once. After
 * that, each of those events rebuilds all six count strings from DataHelper and the user's
 * alliance city items. The animated handlers build a signed, colored amount, switch its flag on,
 * and hand Helper.Wait a callback that switches the flag off again. All text carries NGUI-style
 * color tags closed with [-].
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System;

public class AllianceResourcesPanel : Context
{
	/// <summary>
	/// Each Property field is readonly, so the object its accessor hands out stays the same for the
	/// panel's life. Only the value inside it changes, through SetValue.
	/// </summary>
	private readonly Property<string> _privateFoodProperty = new Property<string>();
	private readonly Property<string> _privateIronProperty = new Property<string>();
	private readonly Property<string> _privateWoodProperty = new Property<string>();
	private readonly Property<string> _privateStoneProperty = new Property<string>();
	private readonly Property<string> _privateSilverProperty = new Property<string>();
	private readonly Property<string> _privateActsProperty = new Property<string>();
	/// <summary>
	/// Each Animated string holds the temporary change text for one resource, and the bool after it
	/// says whether that text is shown.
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
	private readonly Property<string> _privateAnimatedAnimatedActsProperty = new Property<string>();
	private readonly Property<bool> _privateAnimatedActsEnabledProperty = new Property<bool>();
	/// <summary>
	/// The delay handed to Helper.Wait before each animated flag is cleared again. Changing it
	/// changes how long every change text stays visible.
	/// </summary>
	private float _resourceAnimationDuration = 1.2f;

	/// <summary>
	/// Each value comes in two forms: the Property object, which is exposed for binding, and a
	/// plain accessor that reads and writes it through GetValue and SetValue. The other values
	/// below follow the same pattern.
	/// </summary>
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

	public Property<string> ActsProperty
	{
		get { return _privateActsProperty; }
	}

	public string Acts
	{
		get { return ActsProperty.GetValue(); }
		set { ActsProperty.SetValue(value); }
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

	public Property<string> AnimatedActsProperty
	{
		// AnimatedActsProperty is backed by the field _privateAnimatedAnimatedActsProperty.
		get { return _privateAnimatedAnimatedActsProperty; }
	}

	public string AnimatedActs
	{
		get { return AnimatedActsProperty.GetValue(); }
		set { AnimatedActsProperty.SetValue(value); }
	}

	public Property<bool> AnimatedActsEnabledProperty
	{
		get { return _privateAnimatedActsEnabledProperty; }
	}

	public bool AnimatedActsEnabled
	{
		get { return AnimatedActsEnabledProperty.GetValue(); }
		set { AnimatedActsEnabledProperty.SetValue(value); }
	}

	/// <summary>
	/// Call Init once. Each call adds another subscription to both events, so a second call would
	/// run every refresh twice per event.
	/// </summary>
	public void Init()
	{
        CoreBase.Game.AllianceCityManager.AllianceCityChanged += ResourcesChangedHandler;
        CoreBase.GuiManager.LocationChanged += UpdateResources;

        // The flags are cleared before the first refresh, so no change text is visible when the
        // panel starts.
        InitAnimatedResources();

        UpdateResources();
    }

	private void InitAnimatedResources()
	{
		AnimatedFoodEnabled = false;
		AnimatedIronEnabled = false;
		AnimatedWoodEnabled = false;
		AnimatedSilverEnabled = false;
		AnimatedStoneEnabled = false;
		AnimatedActsEnabled = false;
	}

    /// <summary>
    /// The update kind is ignored, so any alliance city change rebuilds all six count strings.
    /// </summary>
    private void ResourcesChangedHandler(UpdateTypes updateTypes)
    {
        UpdateResources();
    } 

    /// <summary>
    /// Shows a signed amount on the Acts overlay. For example, value 250 with isAdded false gives
    /// the loss color tag, then "-", then the formatted 250, then "[-]".
    /// </summary>
    private void GoldAnimationChanged(int value, bool isAdded)
    {
        // The null check must come first because UpPanel is read through Ngui.gui. Nothing is
        // shown unless UpPanel.State is 3.
        if (Ngui.gui == null || Ngui.gui.UpPanel.State != 3)
            return;

        var signStr = isAdded ? "+" : "-";
        var color = isAdded ? "[00FF00]" : "[FF0000]";

        AnimatedActs = string.Format("{0}{1}{2}[-]", color, signStr, Helper.ConvertIntNumberToString(value));
        AnimatedActsEnabled = true;

        // The callback passed to Helper.Wait switches the overlay off again after
        // _resourceAnimationDuration.
        Helper.Wait(_resourceAnimationDuration, () => { AnimatedActsEnabled = false; });
    }

    /// <summary>
    /// Handles each entry in data.Resources by its Value.Id. Food, iron, silver, stone and wood
    /// each get their own text, flag and Helper.Wait callback, so several resources can show at
    /// once. Any other id changes nothing.
    /// </summary>
    private void ResourcesAnimatedChangedHandler(Data.CityResourceAnimatedEventData data)
    {
        if (Ngui.gui == null || Ngui.gui.UpPanel.State != 3)
            return;

        foreach (var res in data.Resources)
        {
            // These defaults are overwritten in every handled case. They only matter for ids the
            // switch does not match, and those produce no output.
            var signStr = string.Empty;
            var color = "[FFFFFF]";

            switch (res.Value.Id)
            {
                case ResourceType.Food:
                    // IsAdded picks both the sign and the color tag. For example, an added 40 food
                    // gives the gain tag, then "+", then the formatted 40, then "[-]".
                    signStr = res.Value.IsAdded ? "+" : "-";
                    color = res.Value.IsAdded ? "[00FF00]" : "[FF0000]";

                    AnimatedFood = string.Format("{0}{1}{2}[-]", color, signStr, Helper.ConvertIntNumberToString((int)res.Value.Value));
                    AnimatedFoodEnabled = true;

                    Helper.Wait(_resourceAnimationDuration, () => { AnimatedFoodEnabled = false; });
                    break;

                case ResourceType.Iron:
                    signStr = res.Value.IsAdded ? "+" : "-";
                    color = res.Value.IsAdded ? "[00FF00]" : "[FF0000]";

                    AnimatedIron = string.Format("{0}{1}{2}[-]", color, signStr, Helper.ConvertIntNumberToString((long)res.Value.Value));
                    AnimatedIronEnabled = true;

                    Helper.Wait(_resourceAnimationDuration, () => { AnimatedIronEnabled = false; });
                    break;

                case ResourceType.Silver:
                    signStr = res.Value.IsAdded ? "+" : "-";
                    color = res.Value.IsAdded ? "[00FF00]" : "[FF0000]";

                    AnimatedSilver = string.Format("{0}{1}{2}[-]", color, signStr, Helper.ConvertIntNumberToString((long)res.Value.Value));
                    AnimatedSilverEnabled = true;

                    Helper.Wait(_resourceAnimationDuration, () => { AnimatedSilverEnabled = false; });
                    break;

                case ResourceType.Stone:
                    signStr = res.Value.IsAdded ? "+" : "-";
                    color = res.Value.IsAdded ? "[00FF00]" : "[FF0000]";

                    AnimatedStone = string.Format("{0}{1}{2}[-]", color, signStr, Helper.ConvertIntNumberToString((long)res.Value.Value));
                    AnimatedStoneEnabled = true;

                    Helper.Wait(_resourceAnimationDuration, () => { AnimatedStoneEnabled = false; });
                    break;

                case ResourceType.Wood:
                    signStr = res.Value.IsAdded ? "+" : "-";
                    color = res.Value.IsAdded ? "[00FF00]" : "[FF0000]";

                    AnimatedWood = string.Format("{0}{1}{2}[-]", color, signStr, Helper.ConvertIntNumberToString((long)res.Value.Value));
                    AnimatedWoodEnabled = true;

                    Helper.Wait(_resourceAnimationDuration, () => { AnimatedWoodEnabled = false; });
                    break;
            }
        }
    }

    private void AnimateResources()
    {
    }

	/// <summary>
	/// Returns early when there is no user, which leaves the previous strings in place. All six
	/// values are rebuilt every time, whatever changed.
	/// </summary>
	private void UpdateResources()
	{
	    if (CoreBase.Game.User == null)
	        return;

		// Math.Floor drops the fraction before formatting, so 1234.7 shows as 1234, while -0.5
		// becomes -1.
		Food = string.Format("[92907B]{0}[-]", Helper.ConvertDoubleNumberToString(Math.Floor(DataHelper.GetAllianceCityResourceCountInDouble(AllianceResourceType.Food))));
		Wood = string.Format("[92907B]{0}[-]", Helper.ConvertDoubleNumberToString(Math.Floor(DataHelper.GetAllianceCityResourceCountInDouble(AllianceResourceType.Wood))));
		Iron = string.Format("[92907B]{0}[-]", Helper.ConvertDoubleNumberToString(Math.Floor(DataHelper.GetAllianceCityResourceCountInDouble(AllianceResourceType.Iron))));
		Stone = string.Format("[92907B]{0}[-]", Helper.ConvertDoubleNumberToString(Math.Floor(DataHelper.GetAllianceCityResourceCountInDouble(AllianceResourceType.Stone))));
		Silver = string.Format("[92907B]{0}[-]", Helper.ConvertDoubleNumberToString(Math.Floor(DataHelper.GetAllianceCityResourceCountInDouble(AllianceResourceType.Silver))));
        // Acts comes from the count of the act item rather than from a resource type. It shows 0
        // when that item is absent.
        Acts = string.Format("[92907B]{0}[-]", Helper.ConvertIntNumberToString(CoreBase.Game.User.AllianceCity.Items.ContainsKey(Veltelix.Framework.Constants.AllianceCityActItemId) ? CoreBase.Game.User.AllianceCity.Items[Veltelix.Framework.Constants.AllianceCityActItemId].Count : 0L));
    }
}
