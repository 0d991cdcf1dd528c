/*
 * Prompts the player to build one fixed building type, set through FixedBuildingType, in the main
 * city. StartHandler loads that building's definition into _building and picks dialog text by type
 * and by whether a building requirement still blocks level 1. The dialog's continue handler either
 * enters building mode or finds a free placement slot that can hold the building and opens its
 * placement panel. BuildingId reads _building, so it is valid only between a successful
 * StartHandler and Stop, which clears it.
 */
using System.Collections.Generic;

using Braredex.Vikings.Server.API.Dictionary;

public class FixedPlacementBuildAdvisor : BuildAdvisorBase
{
    private DictionaryInfo.Building _building;

    public bool ShowBuildingMode { get; set; }

    /// <summary>
    /// The type the base advisor builds through BuildingType; it must be set before StartHandler
    /// looks up the definition.
    /// </summary>
    public DictionaryInfo.BuildingType FixedBuildingType { get; set; }

    protected override DictionaryInfo.BuildingType BuildingType
    {
        get
        {
            return FixedBuildingType;
        }
    }

    protected override int BuildingId
    {
        get
        {
            return _building.Id;
        }
    }

    public override void Stop()
    {
        base.Stop();

        _building = null;
    }

    /// <summary>
    /// Asks for the problems blocking level 1 of _building in the current city and returns true
    /// only if one is a BuildingRequirement, returning its level through requireLevel. Other
    /// requirement kinds are ignored: problems made of a resource requirement and a level-5
    /// building requirement give true and 5. A null _building gives true with level 0.
    /// </summary>
    protected bool IsBuildingRequirementsNotCompleted(out int requireLevel)
    {
        requireLevel = 0;

        if (_building == null)
        {
            return true;
        }

        int cityId = CoreBase.Game.User.CurrentCityId;

        DictionaryInfo.Condition condition = DataHelper.GetUpgradeProblems(cityId, 1, _building);

        DictionaryInfo.BuildingRequirement buildingRequirement = null;
            
        if (condition != null && condition.Requirements.Count > 0)
        {
            foreach (DictionaryInfo.RequirementBase requirement in condition.Requirements)
            {
                buildingRequirement = requirement as DictionaryInfo.BuildingRequirement;
                if (buildingRequirement != null)
                {
                    break;
                }
            }
        }

        requireLevel = buildingRequirement != null ? buildingRequirement.Level : 0;

        return buildingRequirement != null;
    }

    protected override void StartHandler()
    {
        // Looked up for the main city type, not the current city's type.
        _building = DataHelper.GetBuildingInfo(BuildingType, Braredex.Vikings.Server.API.Dictionary.CityType.MainCity);

        if (_building == null)
        {
            Stop();
            return;
        }

        int requireLevel = 0;
        bool isBuildingRequirementsNotCompleted = IsBuildingRequirementsNotCompleted(out requireLevel);

        string text = string.Empty;

        // Only Council, RuneShop and Pantheon have tutorial texts. Only the Pantheon text includes
        // the required level.
        switch (BuildingType)
        {
            case DictionaryInfo.BuildingType.Council:
                {
                    if (isBuildingRequirementsNotCompleted)
                    {
                        text = Language.Advisor.YouCanRecruitShamansNeedBuildHallSacraments;
                    }
                    else
                    {
                        text = Language.Tutorial.NowYouCanBuildHallBuildingOrdinances;
                    }
                    break;   
                }

            case DictionaryInfo.BuildingType.RuneShop:
                {
                    if (isBuildingRequirementsNotCompleted)
                    {
                        text = Language.Tutorial.BuildRuneWorkshopWithoutCondition;
                    }
                    else
                    {
                        text = Language.Tutorial.BuildRuneWorkshop;
                    }
                    break;
                }

            case DictionaryInfo.BuildingType.Pantheon:
                {
                    if (isBuildingRequirementsNotCompleted)
                    {
                        text = string.Format(Language.Tutorial.AesBuildingNeedsStrongholdLevel_N, requireLevel);
                    }
                    else
                    {
                        text = Language.Tutorial.AesBuilding_N1;
                    }
                    break;
                }

            default:
                {
                    // Any other type shows a plain diagnostic message in the dialog instead of
                    // localized text.
                    text = "FixedPlacementBuildAdvisor unsupported: " + BuildingType;
                    break;
                }
        }

        TutorialScreenManager.DialogTutorialScreen.Update(
            text,
            Language.Common.GoOn,
            TutorialDialogContinueHandler);

        TutorialScreenManager.DialogTutorialScreen.Show();
    }

    private void TutorialDialogContinueHandler()
    {
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);

        if (ShowBuildingMode)
        {
            StartBuildingMode();
        }
        else
        {
            // Collects the placement ids already used by buildings in the current city so occupied
            // slots can be skipped.
            List<int> topIdList = new List<int>();
            CityData city = CoreBase.Game.User.CurrentCity;
            int currentTopId = -1;
            foreach (KeyValuePair<string, Data.BuildingData> buildingPair in city.Buildings)
            {
                topIdList.Add(buildingPair.Value.PlacementId);
            }

            // Takes the first placement, in the dictionary's enumeration order, that is unused and
            // accepts _building. currentTopId stays -1 when none qualifies.
            foreach (KeyValuePair<int, DictionaryInfo.BuildingPlacement> placement in CoreBase.Game.Dictionary.BuildingsPlacement)
            {
                if (topIdList.Contains(placement.Key))
                {
                    continue;
                }
                if (!placement.Value.CanBuild(_building))
                {
                    continue;
                }
                
                currentTopId = placement.Key;
                break;
            }

            // Subscribed before the placement panel is opened, so its opening reaches
            // BuildingStoreOpenedHandler.
            PanelOpened += BuildingStoreOpenedHandler;

            // Only a positive placement key opens the panel. Otherwise the player is told there is
            // no slot.
            if (currentTopId > 0)
            {
                PanelManager.OpenPlacementPanel(
                    1,
                    currentTopId);
            }
            else
            {
                NoSlotsInCityForBuildingHandler();
            }
        }
    }
}
