/*
 * Shows one prerequisite (a building, research, hero or counselor skill, counselor level, alliance
 * building or research, or unit improvement) or an item price as a block with an icon, two-line
 * text and an action button, and sends the button press to the screen where that prerequisite can
 * be met. BuildingsUpdated fills the bindable properties from the requirement and the city in
 * Data, and caches that city id in _cityId. Click branches on the same requirement type to a
 * private handler, which re-reads the city from Data when Data is present. The building and
 * alliance-building handlers may switch the game view first and finish from a one-shot view-change
 * handler.
 */
using System.Text;
using Data;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using RequirementType = Braredex.Vikings.Server.API.Dictionary.RequirementType;

public class RequirementBlockItem : BaseBlock
{
    /// <summary>
    /// Cast in every branch to the subclass that matches its Type. It may be null, in which case
    /// only the item price drives the block.
    /// </summary>
    private readonly RequirementBase _requirement;
    /// <summary>
    /// Optional. Only a price of type Item is used, and its name overrides the text built from
    /// _requirement.
    /// </summary>
    private readonly PriceBase _price;
    /// <summary>
    /// City the block refers to, taken from Data in BuildingsUpdated and again at each click. It is
    /// kept so that clicks still have a city when Data is null.
    /// </summary>
    private int _cityId;
    /// <summary>
    /// Building id held between a switch to the city view and ViewChangedHandler, which starts
    /// building mode for it.
    /// </summary>
    private int _needBuild;

    /// <summary>
    /// Bindable backing properties read by the prefab; the public wrappers below read and write
    /// through them.
    /// </summary>
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateButtonTextProperty = new Property<string>();
    private readonly Property<GameObject> _privateImproveButtonGameObjectProperty = new Property<GameObject>();
    private readonly Property<Texture2D> _privateIconImageProperty = new Property<Texture2D>();

    #region Properties

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> ButtonTextProperty
    {
        get { return _privateButtonTextProperty; }
    }

    public string ButtonText
    {
        get { return ButtonTextProperty.GetValue(); }
        set { ButtonTextProperty.SetValue(value); }
    }

    public Property<GameObject> ImproveButtonGameObjectProperty
    {
        get { return _privateImproveButtonGameObjectProperty; }
    }

    public GameObject ImproveButtonGameObject
    {
        get { return ImproveButtonGameObjectProperty.GetValue(); }
        set { ImproveButtonGameObjectProperty.SetValue(value); }
    }

    public Property<Texture2D> IconImageProperty
    {
        get { return _privateIconImageProperty; }
    }

    public Texture2D IconImage
    {
        get { return IconImageProperty.GetValue(); }
        set { IconImageProperty.SetValue(value); }
    }

    #endregion


    /// <summary>
    /// Loads the RequirementItem prefab and stores both arguments unchanged. Nothing is filled in
    /// until BuildingsUpdated runs.
    /// </summary>
    public RequirementBlockItem(RequirementBase requirement, PriceBase price = null) : base("Blocks/RequirementItem")
    {
        _requirement = requirement;
        _price = price;
    }

    #region Methods

    /// <summary>
    /// Requirement types not listed do nothing. The item-price check runs independently afterwards,
    /// so a block with both a requirement and an item price triggers both actions.
    /// </summary>
    public virtual void Click()
    {
        if (_requirement != null)
            switch (_requirement.Type)
            {
                case RequirementType.Building:
                    BuildingClick();
                    break;
                case RequirementType.Research:
                    ResearchClick();
                    break;
                case RequirementType.HeroSkill:
                    HeroSkillClick();
                    break;
                case RequirementType.AllianceBuilding:
                    AllianceBuildingClick();
                    break;
                case RequirementType.AllianceResearch:
                    AllianceResearchClick();
                    break;
                case RequirementType.CounselorSkill:
                    CounselorSkillClick();
                    break;
                case RequirementType.CounselorLevel:
                    CounselorLevelClick();
                    break;
                case RequirementType.UnitsImprove:
                    UnitsImproveClick();
                    break;
            }

        if (_price != null && _price.Type == PriceType.Item)
            ItemClick();
    }
    /// <summary>
    /// By default the name goes on the first line and the formatted level string on the second.
    /// Subclasses can override this to change the layout for every requirement type at once.
    /// </summary>
    protected virtual void FormatRequirementText(StringBuilder builder, string name, string levelString)
    {
        builder.Append(name).Append('\n').Append(levelString);
    }

    /// <summary>
    /// Rebuilds the text, icon and button label whenever buildings change. Without Data nothing is
    /// updated and the block keeps its previous state.
    /// </summary>
    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        if (Data == null)
            return;

        _cityId = Data.CityId;
        // Stays null for any requirement type not listed below, which hides the block unless an
        // item price supplies text.
        string text = null;
        if (_requirement != null)
        {
            switch (_requirement.Type)
            {
                case RequirementType.Building:
                    BuildingRequirement buildingRequirement = (BuildingRequirement) _requirement;
                    StringBuilder requirementsSB = new StringBuilder();
                    FormatRequirementText(requirementsSB, DataHelper.GetBuildingName(buildingRequirement.BuildingId, 0),
                        string.Format(Language.PalaceWarrior_AnySkill_Screen.Level, buildingRequirement.Level));
                    text = requirementsSB.ToString();
                    SetImage(IconImageProperty,
                        DataHelper.GetBuildingStoreIcon(
                            CoreBase.Game.Dictionary.Buildings[buildingRequirement.BuildingId], 0), false);
                    // The label matches BuildingClick: if the building is absent from this city
                    // the label is Build, because the click enters building mode; otherwise it is
                    // GoTo, because the click opens the building panel.
                    BuildingData building = DataHelper.GetBuildingById(buildingRequirement.BuildingId, Data.CityId);
                    ButtonText = building == null ? Language.Common.Build : Language.Common.GoTo;
                    break;
                case RequirementType.Research:
                    ResearchRequirement researchRequirement = (ResearchRequirement) _requirement;
                    StringBuilder researchSB = new StringBuilder();
                    FormatRequirementText(researchSB, Language.Researches.Name[(int) researchRequirement.ResearchType].Value,
                        string.Format(Language.PalaceWarrior_AnySkill_Screen.Level, researchRequirement.Level));
                    text = researchSB.ToString();
                    var research = CoreBase.Game.Dictionary.Research[researchRequirement.ResearchType];
                    SetImage(IconImageProperty, DataHelper.GetResearchIcon(research), false);
                    ButtonText = Language.Common.GoTo;
                    break;
                case RequirementType.HeroSkill:
                    HeroSkillRequirement heroSkillRequirement = (HeroSkillRequirement) _requirement;
                    HeroSkill heroSkill = CoreBase.Game.Dictionary.HeroSkills[heroSkillRequirement.SkillId];
                    // The icon is set only when the dictionary entry has one; otherwise the
                    // previously bound texture stays. The counselor cases below follow the same
                    // rule.
                    if (heroSkill.Icon != null)
                    {
                        SetImage(IconImageProperty, heroSkill.Icon, false);
                    }
                    StringBuilder heroSkillSB = new StringBuilder();
                    FormatRequirementText(heroSkillSB, Language.Hero_Skills.Name[heroSkillRequirement.SkillId].Value,
                        string.Format(Language.PalaceWarrior_AnySkill_Screen.Level, heroSkillRequirement.Level));
                    text = heroSkillSB.ToString();
                    ButtonText = Language.Common.GoTo;
                    break;
                case RequirementType.AllianceBuilding:
                    AllianceBuildingRequirement abRequirement = (AllianceBuildingRequirement) _requirement;
                    StringBuilder abSB = new StringBuilder();
                    FormatRequirementText(abSB, DataHelper.GetAllianceBuildingName(abRequirement.BuildingId),
                        string.Format(Language.PalaceWarrior_AnySkill_Screen.Level, abRequirement.Level));
                    text = abSB.ToString();
                    SetImage(IconImageProperty,
                        DataHelper.GetBuildingStoreIcon(
                            CoreBase.Game.Dictionary.AllianceCityBuildings[abRequirement.BuildingId], 0), false);
                    // Same Build/GoTo rule as the city building case, but checked against the
                    // alliance city, matching AllianceBuildingClick.
                    BuildingData ab = DataHelper.GetAllianceCityBuildingById(abRequirement.BuildingId);
                    ButtonText = ab == null ? Language.Common.Build : Language.Common.GoTo;
                    break;
                case RequirementType.AllianceResearch:
                    AllianceResearchRequirement arRequirement = (AllianceResearchRequirement) _requirement;
                    StringBuilder arSB = new StringBuilder();
                    FormatRequirementText(arSB, Language.ClanCity.Research_Name[(int) arRequirement.ResearchType].Value,
                        string.Format(Language.PalaceWarrior_AnySkill_Screen.Level, arRequirement.Level));
                    text = arSB.ToString();
                    var Arsearch = CoreBase.Game.Dictionary.AllianceResearches[arRequirement.ResearchType];
                    SetImage(IconImageProperty, DataHelper.GetResearchIcon(Arsearch), false);
                    ButtonText = Language.Common.GoTo;
                    break;
                case RequirementType.CounselorSkill:
                    CounselorSkillRequirement csr = (CounselorSkillRequirement) _requirement;
                    CounselorSkill counselorSkill = CoreBase.Game.Dictionary.CounselorSkills[csr.CounselorId].Skills[csr.SkillId];
                    if (counselorSkill.Icon != null)
                    {
                        SetImage(IconImageProperty, counselorSkill.Icon, false);
                    }
                    StringBuilder csrSB = new StringBuilder();
                    FormatRequirementText(csrSB, CounselorTextProvider.Instance.GetSkillName(csr.SkillId, false),
                        string.Format(Language.PalaceWarrior_AnySkill_Screen.Level, csr.Level));
                    text = csrSB.ToString();
                    ButtonText = Language.Common.GoTo;
                    break;
                case RequirementType.CounselorLevel:
                    {
                        CounselorLevelRequirement clr = (CounselorLevelRequirement)_requirement;
                        DictionaryInfo.Counselor counselor = CoreBase.Game.Dictionary.Counselors[clr.CounselorId];
                        if (counselor.Icon != null)
                        {
                            SetImage(IconImageProperty, counselor.Icon, false);
                        }
                        StringBuilder clrSB = new StringBuilder();
                        FormatRequirementText(clrSB, Language.Advisor.Advisor_Name[clr.CounselorId],
                            string.Format(Language.PalaceWarrior_AnySkill_Screen.Level, clr.Level));
                        text = clrSB.ToString();
                        // Checks the current city rather than _cityId, as CounselorLevelClick
                        // does. An owned counselor gets the increase label; otherwise the summon
                        // hint matches the obtain-info dialog that the click opens.
                        ButtonText = CoreBase.Game.User.CurrentCity.Counselors.ContainsKey(clr.CounselorId)
                            ? Language.Advisor.Increase_btn
                            : Language.Advisor.HowToSummon;
                        break;
                    }
                case RequirementType.UnitsImprove:
                    var uir = (UnitImproveRequirement)_requirement;
                    StringBuilder uirSB = new StringBuilder();
                    FormatRequirementText(uirSB, Language.ValkyriesCitadel_Dialog.Researches_Name[uir.ImproveId],
                        string.Format(Language.PalaceWarrior_AnySkill_Screen.Level, uir.Level));
                    text = uirSB.ToString();
                    var research1 = CoreBase.Game.Dictionary.UnitImproves[uir.ImproveId];
                    SetImage(IconImageProperty, DataHelper.GetImproveIcon(research1), false);
                    ButtonText = Language.Common.GoTo;
                    break;
            }
        }

        // An item price replaces any requirement text and label, so the item name wins when both
        // are set.
        if (_price != null && _price.Type == PriceType.Item)
        {
            var itemPrice = (ItemPrice) _price;
            text = Language.Items.Name[itemPrice.ItemId];
            ButtonText = Language.Common.GoTo;
        }

        // Null or empty text hides the block, for example when the requirement type is unhandled
        // and there is no item price.
        Visible = !string.IsNullOrEmpty(text);
        Text = text;
    }

    #endregion


    /// <summary>
    /// Opens the skill details panel for the required skill. It passes the city, the skill id and
    /// the required level under the "requiredLevel" key.
    /// </summary>
    private void HeroSkillClick()
    {
        if (Data != null)
            _cityId = Data.CityId;
        HeroSkillRequirement requirement = (HeroSkillRequirement) _requirement;

        var data = new PanelData();
        data.CityId = _cityId;
        data.SkillId = requirement.SkillId;
        data.Set("requiredLevel", requirement.Level);

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillDetailsPanel>(), data, -1f);
    }

    /// <summary>
    /// Reuses HeroSkillDetailsPanel for counselor skills, with HumanProvider telling the panel
    /// whose skill it is. If the counselor is not in the city, an empty provider is built from the
    /// counselor id, so the panel opens in either case.
    /// </summary>
    private void CounselorSkillClick()
    {
        if (Data != null)
            _cityId = Data.CityId;
        CounselorSkillRequirement requirement = (CounselorSkillRequirement)_requirement;

        var data = new PanelData();
        data.CityId = _cityId;
        data.SkillId = requirement.SkillId;
        data.Set("requiredLevel", requirement.Level);

        CounselorData counselorData = CoreBase.Game.User.GetCity(_cityId).TryGetCounselorData(requirement.CounselorId);
        if (counselorData != null)
            data.HumanProvider = CounselorDataProvider.Create(counselorData);
        else
            data.HumanProvider = CounselorEmptyDataProvider.Create(requirement.CounselorId);

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillDetailsPanel>(), data, -1f);
    }

    /// <summary>
    /// Has three outcomes. An unowned counselor opens the how-to-obtain info; an owned counselor at
    /// max level opens the max-level dialog; otherwise the XP item list opens, validated for this
    /// counselor and targeting the required level. The lookup uses the current city, not _cityId.
    /// </summary>
    private void CounselorLevelClick()
    {
        if (Data != null)
            _cityId = Data.CityId;
        var requirement = (CounselorLevelRequirement)_requirement;
        Data.CounselorData counselorData = CoreBase.Game.User.CurrentCity.TryGetCounselorData(requirement.CounselorId);
        if (counselorData == null)
        {
            PanelManager.OpenCounselorObtainInfoDialog(requirement.CounselorId);
        }
        else
        {
            CounselorDataProviderBase counselorDataProvider = CounselorDataProvider.Create(counselorData);
            if (counselorDataProvider.IsMaxLevel)
                PanelManager.OpenCounselorMaxLevelReachedDialog(counselorData);
            else
                PanelManager.ShowCounselorXpItems(counselorData, new CounselorExpItemsActionValidator(counselorDataProvider), requirement.Level);
        }
    }

    /// <summary>
    /// Opens the research screen of the block's city, focused on the required research and level.
    /// </summary>
    private void ResearchClick()
    {
        if (Data != null)
            _cityId = Data.CityId;
        ResearchRequirement requirement = (ResearchRequirement) _requirement;
        PanelManager.OpenResearches(_cityId, requirement.ResearchType, requirement.Level);
    }

    /// <summary>
    /// Opens unit improvements for the block's city, focused on the required improvement and level.
    /// </summary>
    private void UnitsImproveClick()
    {
        if (Data != null)
            _cityId = Data.CityId;
        UnitImproveRequirement requirement = (UnitImproveRequirement)_requirement;
        PanelManager.OpenUnitsImprove(_cityId, requirement.ImproveId, requirement.Level);
    }

    /// <summary>
    /// Stops with a warning when the requirement is for a different city type than the selected
    /// city. A missing building starts building mode; an existing one opens its panel showing the
    /// required level.
    /// </summary>
    private void BuildingClick()
    {
        if (Data != null)
        {
            _cityId = Data.CityId;
        }
        var requirement = (BuildingRequirement) _requirement;
        var city = CoreBase.Game.User.GetCity(_cityId);
        if (city.Type != requirement.CityType)
        {
            CoreBase.LogWarning("Wrong city type: cur {0}, required {1}", city.Type, requirement.CityType);
            return;
        }
        BuildingData building = DataHelper.GetBuildingById(requirement.BuildingId, _cityId);
        if (building == null)
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            // Building mode is started only from the city view. From any other view the location
            // changes first, and the building id is parked in _needBuild for ViewChangedHandler.
            if (ViewSwitcher.Instance.CurrentViewType != GUILocationType.City)
            {
                CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
                _needBuild = requirement.BuildingId;
                ViewSwitcher.Instance.ChangedAbsolute += ViewChangedHandler;
            }
            else
            {
                CoreBase.Game.BuildingManager.StartBuildingMode(requirement.BuildingId, false, CoreBase.Game.BuildingManager.NoSlotsInCityForBuildingHandler);
            }
        }
        else
        {
            PanelManager.OpenBuildingPanel(building, -1, requirement.Level);
        }
    }

    /// <summary>
    /// Opens the item shop on the category of the priced item's type.
    /// </summary>
    private void ItemClick()
    {
        var priceReq = (ItemPrice) _price;
        var item =  CoreBase.Game.Dictionary.Items[priceReq.ItemId];
        PanelManager.OpenItemShop(item.Type);
    }

    /// <summary>
    /// Unsubscribes before acting, so the handler runs once per click and the block does not stay
    /// subscribed. It then starts building mode for the parked id.
    /// </summary>
    private void ViewChangedHandler()
    {
        ViewSwitcher.Instance.ChangedAbsolute -= ViewChangedHandler;
        CoreBase.Game.BuildingManager.StartBuildingMode(_needBuild, false, CoreBase.Game.BuildingManager.NoSlotsInCityForBuildingHandler);
    }

    /// <summary>
    /// One-shot continuation after the switch to the alliance city. It unsubscribes and then
    /// re-enters AllianceBuildingClick, which passes its view check once the current view is
    /// AllianceCity.
    /// </summary>
    private void AllianceBuildingViewChangedHandler()
    {
        ViewSwitcher.Instance.Changed -= AllianceBuildingViewChangedHandler;
        AllianceBuildingClick();
    }

    /// <summary>
    /// Unlike ResearchClick, this passes no city id and does not touch _cityId.
    /// </summary>
    private void AllianceResearchClick()
    {
        var requirement = (AllianceResearchRequirement)_requirement;
        PanelManager.OpenResearches(requirement.ResearchType, requirement.Level);
    }

    /// <summary>
    /// Requires the alliance city view. From any other view it requests the switch and returns, and
    /// AllianceBuildingViewChangedHandler finishes the work. It subscribes to Changed, whereas the
    /// city case uses ChangedAbsolute.
    /// </summary>
    private void AllianceBuildingClick()
    {
        var requirement = (AllianceBuildingRequirement) _requirement;
        if (ViewSwitcher.Instance.CurrentViewType != GUILocationType.AllianceCity)
        {
            CoreBase.GuiManager.ChangeLocation(GUILocationType.AllianceCity);
            ViewSwitcher.Instance.Changed += AllianceBuildingViewChangedHandler;
            return;
        }

        BuildingData building = DataHelper.GetAllianceCityBuildingById(requirement.BuildingId);
        if (building == null)
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            CoreBase.Game.AllianceCityBuildingManager.StartBuildingMode(requirement.BuildingId);
        }
        else
        {
            PanelManager.OpenBuildingPanel(building, -1, requirement.Level);
        }
    }
}
