/*
 * Error state for a missing research. The class type is read in the constructor and the stone
 * provider in CreateControls. The text names the class in its colour together with the research
 * the provider ties to that class. The research click opens the researches panel for the current
 * city at that same research.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchLevelErrorBlock : DynamicControl
{
    private readonly MaterialClassType _type;
    private StoneProvider _provider;
    private readonly Property<string> _privateInfoTextProperty = new Property<string>();

	public ResearchLevelErrorBlock(PanelData data) 
		: base("BuildingsPanel/Jewelry/Combination/InfoControl/States/ResearchLevelError")
	{
		_type = data.Get<MaterialClassType>("classType");
	}

    public Property<string> InfoTextProperty
    {
        get { return _privateInfoTextProperty; }
    }

    public string InfoText
    {
        get { return InfoTextProperty.GetValue(); }
        set { InfoTextProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
		base.CreateControls();
        _provider = Data.Get<StoneProvider>("stoneProvider");

		string typeColor = DataHelper.GetMaterialClassTypeColor(_type);
		// The class name and the research name are picked by casting the enum values to int and
		// using them as indices into the localised lists.
		string stoneClassName = (string)Language.Jewellery_Dialog.StoneClassType[(int)_type];
		string researchName = (string)Language.Researches.Name[(int) _provider.ResearchTypeByClassType(_type)];

        // The first placeholder gets the coloured class name closed with [-], and the second gets
        // the research name.
        InfoText = string.Format(MainTextColor() + Language.Runes_Dialog.RuneCanBeObtainedWorkshopRunes + "[-]",
			"[" + typeColor + "]" + stoneClassName + "[-]",
			researchName);
	}

	protected virtual string MainTextColor()
	{
		return "[DCA563]";
	}

	/// <summary>
	/// _provider is set only in CreateControls, so this click depends on the controls already
	/// having been created.
	/// </summary>
	public void OpenResearchClick()
	{
		PanelManager.OpenResearches(CoreBase.Game.User.CurrentCityId, _provider.ResearchTypeByClassType(_type));
	}
}
