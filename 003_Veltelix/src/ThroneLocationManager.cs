/*
 * Chooses and opens the dialog for a world location. ShowDialog first treats empty locations, and
 * monster locations whose competition info can't be found, as empty; then the player's own
 * location; then switches on the location type, sending thrones to ThroneLocationDialog and
 * cities, empty and monster locations to WorldLocationDialog. Each opened panel gets data built by
 * PrepareData.
 */
using Data;

public static class ThroneLocationManager
{
    public static void ShowDialog(Data.WorldLocationData location)
    {
        // Monster info is fetched only for non-empty monster locations and serves only as a gate
        // below; e.g. a monster whose GetMonsterInformation returns null opens the empty-location
        // dialog.
        CompetitionMonsterData monsterInformation = null;
        if (!DataHelper.IsEmptyLocation(location)) 
        {
            if (location.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Monster) 
            {
                monsterInformation = CoreBase.Game.CompetitionsManager.GetMonsterInformation(location.Data.MonsterId, location.Data.MonsterTimeId);
            }
        }
        if (DataHelper.IsEmptyLocation(location) 
            || (location.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Monster 
                && monsterInformation == null))
        {
            InitEmptyLocationBlock(location);
            return;
        }

        // Own locations take precedence over type, so they open WorldLocationDialog whatever their
        // type.
        if (location.IsMyLocation)
        {
            InitMyLocationBlock(location);
            return;
        }

        switch (location.Data.Type)
        {
            case Braredex.Vikings.Server.API.Dictionary.LocationType.Emperor_Throne:
                InitThroneLocationBlock(location);
                break;
            case Braredex.Vikings.Server.API.Dictionary.LocationType.City:
                InitCityLocationBlock(location);
                break;
            case Braredex.Vikings.Server.API.Dictionary.LocationType.Empty:
                InitEmptyLocationBlock(location);
                break;
            case Braredex.Vikings.Server.API.Dictionary.LocationType.Monster:
                InitMonsterLocationBlock(location);
                break;
            default:
                // Types with no case end here, and this block opens nothing.
                InitDefaultLocationBlock(location);
                break;
        }
    }

    private static void InitEmptyLocationBlock(Data.WorldLocationData location)
    {
        // Unlike the other openers this passes -1 as a third argument.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldLocationDialog>(), PrepareData(location), -1);
    }

    private static void InitThroneLocationBlock(Data.WorldLocationData location)
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ThroneLocationDialog>(), PrepareData(location));
    }

    private static void InitMyLocationBlock(Data.WorldLocationData location)
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldLocationDialog>(), PrepareData(location));
    }

    private static void InitCityLocationBlock(Data.WorldLocationData location)
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldLocationDialog>(), PrepareData(location));
    }

    private static void InitMonsterLocationBlock(Data.WorldLocationData location)
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldLocationDialog>(), PrepareData(location));
    }

    private static void InitDefaultLocationBlock(Data.WorldLocationData location)
    {
    }

    private static PanelData PrepareData(Data.WorldLocationData location)
    {
        // Every dialog receives the user's current city id together with the location.
        return new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId,
            WorldLocation = location
        };
    }
}
