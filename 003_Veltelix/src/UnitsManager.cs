/*
 * Copies server updates about units, training queues, hideout, recovery and resurrection into the
 * client's city and user data. Each update is then raised again as its own event, carrying the
 * update type, the city id and the ids or queue keys it touched. The constructor subscribes to
 * CoreBase.Server and CityView_v2.Instance, so both must exist when the manager is built. Queue
 * handlers start a timer with AddTimer when an entry is added and stop it with RemoveTimer when it
 * is removed. City loading, recovery changes and resurrection changes all refresh the pin effect
 * on hospital buildings through UpdatePinnEffect.
 */
using System.Collections.Generic;
using System.Linq;

using Data;

using DictionaryInfo;


using Braredex.Vikings.Server.API.Dictionary;

public class UnitsManager : BaseManager
{
    private BuildingView _buildingView;

    public UnitsManager()
    {
        CoreBase.Server.Unit.Changed += ChangedHandler;
        CoreBase.Server.Unit.QueueChanged += QueueChangedHandler;
        CoreBase.Server.Unit.HideoutChanged += HideoutChangedHandler;
        CoreBase.Server.Recovery.RecoveryChanged += RecoveryChangedHandler;
        CoreBase.Server.Recovery.RecoveryQueueChanged += RecoveryQueueChangedHandler;

        CityView_v2.Instance.CityLoaded += CityLoadedHandler;

        CoreBase.Server.Resurrection.ResurrectionChanged += ResurrectionChangedHandler;
        CoreBase.Server.Resurrection.ResurrectionQueueChanged += ResurrectionQueueChangedHandler;
    }

    /// <summary>
    /// Raised after the city's Units dictionary is updated. The list holds every id in the batch,
    /// including ids that were removed or were never present.
    /// </summary>
    public event Parameter3Handler<UpdateTypes, int, List<UnitId>> Changed;

    /// <summary>
    /// Carries queue keys rather than unit ids, because queue entries are stored by QueueKey.
    /// </summary>
    public event Parameter3Handler<UpdateTypes, int, List<string>> QueueChanged;

    public event EmptyHandler HideoutChanged;

    public event Parameter3Handler<UpdateTypes, int, List<UnitId>> RecoveryChanged;

    public event Parameter3Handler<UpdateTypes, int, List<string>> RecoveryQueueChanged;

    public event Parameter3Handler<UpdateTypes, int, List<UnitId>> ResurrectionChanged;

    public event Parameter3Handler<UpdateTypes, int, List<string>> ResurrectionQueueChanged;

    /// <summary>
    /// Returns true when nothing is recovering. Otherwise it shows the alert and returns false at
    /// once, without waiting for the player's answer.
    /// </summary>
    public bool CheckRecoveryUnits()
    {
        if (User.RecoveryQueue.Count == 0)
        {
            return true;
        }

        PanelManager.OpenAlertDialog(
            Language.Message.Attention, Language.Message.ImpossibleToDemolishInfirmaryDuringRecoveringWarriorsSpeedUpRecoveringProcess,
            () =>
                {
                    PanelManager.Back();
                    // The queue is checked again because it may have emptied while the dialog was
                    // open. Only the entry returned by First is offered for speed-up.
                    if (User.RecoveryQueue.Count == 0)
                    {
                        return;
                    }

                    var firstRecovery = User.RecoveryQueue.First();
                    PanelManager.ShowHospitalSpeedup(firstRecovery.Value.CityId, firstRecovery.Key, null);
                },
            Language.Common.Yes, PanelManager.Back, Language.Common.Noo,
            false);

        return false;
    }

    public void UpdateHospitalsPinn()
    {
        var buildings = DataHelper.GetBuildingsByType(BuildingType.Hospital, 0);

        if (buildings == null || buildings.Count < 1)
        {
            return;
        }

        foreach (var building in buildings)
        {
            var buildingView = CityView_v2.Instance.GetBuildingViewByKey(building.Key);
            if (buildingView == null)
            {
                // A hospital with no view ends the whole pass, so later hospitals in the list are
                // not updated on this call.
                return;
            }

            if (buildingView.IsLoaded)
            {
                BuildingLoadedHandler(buildingView);
            }
            else
            {
                // A view that is not yet loaded gets its update when BuildingLoaded fires.
                // BuildingLoadedHandler then unsubscribes itself, so each subscription runs once.
                buildingView.BuildingLoaded += BuildingLoadedHandler;
            }
        }
    }

    public void UpdateTrainPinn()
    {
    }

    private void ChangedHandler(UpdateTypes type, UnitEventData data)
    {
        var city = CoreBase.Game.User.GetCity(data.CityId);

        var list = new List<UnitId>();
        foreach (var item in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                case UpdateTypes.Update:
                    // An unknown id stores the incoming object. A known id updates the existing
                    // instance in place, so references that other code holds to it stay current.
                    if (!city.Units.ContainsKey(item.Id))
                    {
                        city.Units[item.Id] = item;
                    }
                    else
                    {
                        city.Units[item.Id].Update(item);
                    }
                    break;
                case UpdateTypes.Remove:
                    city.Units.Remove(item.Id);
                    break;
            }

            // Ids are collected for every item whatever the update type, so listeners receive the
            // full batch.
            list.Add(item.Id);
        }

        if (Changed != null)
        {
            Changed(type, city.Id, list);
        }
    }

    private void QueueChangedHandler(UpdateTypes type, UnitEventData data)
    {
        var city = CoreBase.Game.User.GetCity(data.CityId);

        var list = new List<string>();
        foreach (var item in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    // The timer is registered before the entry is stored, and it is paired with
                    // RemoveTimer in the Remove case.
                    AddTimer(item);
                    city.UnitsQueue[item.QueueKey] = item;
                    break;
                case UpdateTypes.Update:
                    // An update for a key not yet in the queue is ignored, but the key is still
                    // reported to listeners.
                    if (city.UnitsQueue.ContainsKey(item.QueueKey))
                    {
                        city.UnitsQueue[item.QueueKey].Update(item);
                    }
                    break;
                case UpdateTypes.Remove:
                    if (city.UnitsQueue.ContainsKey(item.QueueKey))
                    {
                        // RemoveTimer gets the stored entry rather than the incoming item, so the
                        // timer registered at Add time is the one released.
                        RemoveTimer(city.UnitsQueue[item.QueueKey]);
                        city.UnitsQueue.Remove(item.QueueKey);
                    }
                    break;
            }

            list.Add(item.QueueKey);
        }

        if (QueueChanged != null)
        {
            QueueChanged(type, city.Id, list);
        }

        UpdateTrainPinn();
    }

    /// <summary>
    /// Works like ChangedHandler but on HidedUnits, and it raises HideoutChanged without any
    /// arguments.
    /// </summary>
    private void HideoutChangedHandler(UpdateTypes type, UnitEventData data)
    {
        var city = CoreBase.Game.User.GetCity(data.CityId);

        foreach (var item in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                case UpdateTypes.Update:
                    if (!city.HidedUnits.ContainsKey(item.Id))
                    {
                        city.HidedUnits[item.Id] = item;
                    }
                    else
                    {
                        city.HidedUnits[item.Id].Update(item);
                    }
                    break;
                case UpdateTypes.Remove:
                    city.HidedUnits.Remove(item.Id);
                    break;
            }
        }

        if (HideoutChanged != null)
        {
            HideoutChanged();
        }
    }

    private void RecoveryChangedHandler(UpdateTypes type, RecoveryEventData data)
    {
        var list = new List<UnitId>();

        // Removal subtracts counts instead of dropping the entry. With 10 units recovering and a
        // RemoveCount of 4, the id keeps 6. At 0 or below, the id is removed. Ids the user does
        // not hold are skipped and are not reported.
        if (type == UpdateTypes.Remove)
        {
            foreach (var item in data.RemovedList)
            {
                if (!User.RecoveryUnits.ContainsKey(item.Id))
                {
                    continue;
                }

                User.RecoveryUnits[item.Id] -= item.RemoveCount;

                if (User.RecoveryUnits[item.Id] <= 0)
                {
                    User.RecoveryUnits.Remove(item.Id);
                }

                list.Add(item.Id);
            }
        }
        else
        {
            foreach (var item in data.UnitsList)
            {
                switch (type)
                {
                    case UpdateTypes.Add:
                    case UpdateTypes.Update:
                        // Add and Update both overwrite the count with the server's value rather
                        // than adding to it.
                        User.RecoveryUnits[item.Id] = item.Count;
                        break;
                }

                list.Add(item.Id);
            }
        }

        if (RecoveryChanged != null)
        {
            RecoveryChanged(type, data.CityId, list);
        }

        // Hospital pins depend on RecoveryUnits being non-empty, so they are refreshed after the
        // dictionary changes.
        UpdateHospitalsPinn();
    }

    private void ResurrectionChangedHandler(UpdateTypes type, RecoveryEventData data)
    {
        UnityEngine.Debug.Log(" -- UnitsManager.ResurrectionChangedHandler: type=" + type);

        var list = new List<UnitId>();

        foreach (var item in data.UnitsList)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                case UpdateTypes.Update:
                    UnityEngine.Debug.Log("    UnitsManager.ResurrectionChangedHandler: User.ResurrectionUnits[" + item.Id + "]=" + item.Count);
                    User.ResurrectionUnits[item.Id] = item.Count;
                    break;
                // Unlike recovery, resurrection removal drops the whole entry whatever its count,
                // and it reports the id even when the id was not held.
                case UpdateTypes.Remove:
                    if (User.ResurrectionUnits.ContainsKey(item.Id))
                    {
                        User.ResurrectionUnits.Remove(item.Id);
                    }
                    break;
            }

            list.Add(item.Id);
        }

        if (ResurrectionChanged != null)
        {
            ResurrectionChanged(type, data.CityId, list);
        }

        UpdateHospitalsPinn();
    }

    private void ResurrectionQueueChangedHandler(UpdateTypes type, RecoveryEventData data)
    {
        var list = new List<string>();
        // Follows the same Add, Update and Remove rules as QueueChangedHandler, but on
        // User.ResurrectionQueue, and it refreshes no pins.
        foreach (var item in data.QueueList)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    AddTimer(item);
                    User.ResurrectionQueue[item.QueueKey] = item;
                    break;
                case UpdateTypes.Update:
                    if (User.ResurrectionQueue.ContainsKey(item.QueueKey))
                    {
                        User.ResurrectionQueue[item.QueueKey].Update(item);
                    }
                    break;
                case UpdateTypes.Remove:
                    if (User.ResurrectionQueue.ContainsKey(item.QueueKey))
                    {
                        RemoveTimer(User.ResurrectionQueue[item.QueueKey]);
                        User.ResurrectionQueue.Remove(item.QueueKey);
                    }
                    break;
            }

            list.Add(item.QueueKey);
        }

        if (ResurrectionQueueChanged != null)
        {
            ResurrectionQueueChanged(type, data.CityId, list);
        }
    }


    private void RecoveryQueueChangedHandler(UpdateTypes type, RecoveryEventData data)
    {
        var list = new List<string>();
        // Uses the same timer pairing as the other queues, on User.RecoveryQueue.
        // CheckRecoveryUnits reads this queue's count.
        foreach (var item in data.QueueList)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    AddTimer(item);
                    User.RecoveryQueue[item.QueueKey] = item;
                    break;
                case UpdateTypes.Update:
                    if (User.RecoveryQueue.ContainsKey(item.QueueKey))
                    {
                        User.RecoveryQueue[item.QueueKey].Update(item);
                    }
                    break;
                case UpdateTypes.Remove:
                    if (User.RecoveryQueue.ContainsKey(item.QueueKey))
                    {
                        RemoveTimer(User.RecoveryQueue[item.QueueKey]);
                        User.RecoveryQueue.Remove(item.QueueKey);
                    }
                    break;
            }

            list.Add(item.QueueKey);
        }

        if (RecoveryQueueChanged != null)
        {
            RecoveryQueueChanged(type, data.CityId, list);
        }
    }

    private void CityLoadedHandler()
    {
        // Pins can only be set once building views exist, so they are recomputed when the city
        // finishes loading.
        UpdateHospitalsPinn();
        UpdateTrainPinn();
    }

    private void BuildingLoadedHandler(BuildingView view)
    {
        // The handler unsubscribes before updating, so a view that reloads does not apply the
        // effect again through a stale subscription.
        view.BuildingLoaded -= BuildingLoadedHandler;
        UpdatePinnEffect(view);
    }

    private void UpdatePinnEffect(BuildingView buildingView)
    {
        if (buildingView == null)
        {
            return;
        }

        // A hospital is pinned while the user has any units recovering or awaiting resurrection,
        // in any city. A barracks is pinned only while the current city's training queue is empty,
        // so a barracks with one unit in training is unpinned.
        var isHospital = buildingView.Building.Building.Type == BuildingType.Hospital &&
                         (CoreBase.Game.User.RecoveryUnits.Count > 0 || CoreBase.Game.User.ResurrectionUnits.Count > 0);
        var isBarrack = buildingView.Building.Building.Type == BuildingType.Barracks && CoreBase.Game.User.CurrentCity.UnitsQueue.Count == 0;
        var pinnState = isBarrack || isHospital;

        buildingView.EnablePinnEffect(pinnState);
    }
}
