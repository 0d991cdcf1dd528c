/*
 * Tracks whether the current user can launch a given assault now. It keeps a table of parties
 * keyed by id, recording each party's data and whether it has arrived, and recomputes the totals
 * on each relevant AssaultManager or AllianceManager event, then calls the owner's callback. The
 * constructor checks its arguments, subscribes the handlers and asks the server to open the
 * assault; Dispose unsubscribes them and clears the table, and the finalizer also calls Dispose.
 * Update is not run by the constructor, so CanStart stays false until the first handled event, and
 * Start sends the request only when the last Update allowed it.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;

public class AssaultStartChecker : IDisposable
{
  /// <summary>
  /// An entry can have a null PartyData when an arrival event comes before the party's data; such
  /// entries add no units until the data arrives.
  /// </summary>
  private readonly Dictionary<string, AssaultStartChecker.InternalAssaultPartyData> _partiesDic = new Dictionary<string, AssaultStartChecker.InternalAssaultPartyData>();
  private EmptyHandler _onChanged;
  private bool _disposed;

  public AssaultStartChecker(AssaultData assaultData, EmptyHandler onChange)
  {
    if (assaultData == null)
      throw new ArgumentNullException(nameof (assaultData));
    if (onChange == null)
      throw new ArgumentNullException(nameof (onChange));
    this.AssaultData = assaultData;
    this._onChanged = onChange;
    CoreBase.Game.AssaultManager.AssaultUpdate += new ParameterHandler<AssaultData>(this.AssaultUpdateHandler);
    CoreBase.Game.AssaultManager.AssaultPartyAdd += new ParameterHandler<List<AssaultPartyData>>(this.AssaultPartyAddHandler);
    CoreBase.Game.AssaultManager.AssaultPartyUpdate += new ParameterHandler<AssaultPartyData>(this.AssaultPartyUpdateHandler);
    CoreBase.Game.AssaultManager.AssaultPartyReached += new ParameterHandler<AssaultPartyReachedData>(this.AssaultPartyReachedHandler);
    CoreBase.Game.AssaultManager.AssaultDelete += new ParameterHandler<string>(this.AssaultDeleteHandler);
    CoreBase.Game.AllianceManager.AllianceChanged += new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
    // The handlers are attached before the open request so no reply is missed.
    CoreBase.Server.Assault.AssaultOpen(assaultData.Id);
  }

  public AssaultData AssaultData { get; private set; }

  public bool AssaultDeleted { get; private set; }

  public bool IsAttackStarted { get; private set; }

  public bool CanStart { get; private set; }

  public long CurrentUnitsInCity { get; private set; }

  public int NeedUtintsToStart { get; private set; }

  ~AssaultStartChecker()
  {
    this.Dispose();
  }

  public void Dispose()
  {
    // The guard makes a second call, such as the finalizer after an explicit Dispose, do nothing.
    if (this._disposed)
      return;
    // Clearing the callback stops any further notifications to the owner.
    this._onChanged = null;
    CoreBase.Game.AssaultManager.AssaultUpdate -= new ParameterHandler<AssaultData>(this.AssaultUpdateHandler);
    CoreBase.Game.AssaultManager.AssaultPartyAdd -= new ParameterHandler<List<AssaultPartyData>>(this.AssaultPartyAddHandler);
    CoreBase.Game.AssaultManager.AssaultPartyUpdate -= new ParameterHandler<AssaultPartyData>(this.AssaultPartyUpdateHandler);
    CoreBase.Game.AssaultManager.AssaultPartyReached -= new ParameterHandler<AssaultPartyReachedData>(this.AssaultPartyReachedHandler);
    CoreBase.Game.AssaultManager.AssaultDelete -= new ParameterHandler<string>(this.AssaultDeleteHandler);
    CoreBase.Game.AllianceManager.AllianceChanged -= new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
    this._partiesDic.Clear();
    this._disposed = true;
  }

  public void Start()
  {
    if (!this.CanStart)
      return;
    CoreBase.Server.Assault.StartAssault(this.AssaultData.Id, CoreBase.Game.User.CurrentCityId);
  }

  private void AssaultUpdateHandler(AssaultData asssultData)
  {
    if (asssultData.Id != this.AssaultData.Id)
      return;
    this.AssaultData.Update(asssultData);
    // Entries whose keys appear in RemoveUsersId are dropped before the totals are recomputed.
    if (this._partiesDic != null && asssultData.RemoveUsersId != null)
    {
      for (int index = 0; index < asssultData.RemoveUsersId.Count; ++index)
        this._partiesDic.Remove(asssultData.RemoveUsersId[index]);
    }
    this.Update();
  }

  private void AssaultPartyAddHandler(List<AssaultPartyData> partysList)
  {
    foreach (AssaultPartyData assaultPartyData in partysList)
    {
      if (assaultPartyData.AssauiltId != this.AssaultData.Id)
        continue;
      string id = assaultPartyData.Id;
      // A known party only has its data replaced and keeps its Reached flag, including one set
      // earlier by an arrival event.
      if (this._partiesDic.ContainsKey(id))
      {
        this._partiesDic[id].PartyData = assaultPartyData;
      }
      else
      {
        // A new party counts as arrived at once if it belongs to the assault's creator or is
        // marching toward a city.
        this._partiesDic[id] = new AssaultStartChecker.InternalAssaultPartyData()
        {
          PartyData = assaultPartyData,
          Reached = (assaultPartyData.User.Id == this.AssaultData.UserCreator.Id || assaultPartyData.MarchDirection == MarchDirection.CITY)
        };
      }
    }
    this.Update();
  }

  private void AssaultPartyUpdateHandler(AssaultPartyData partyData)
  {
    if (this._partiesDic == null || partyData.AssauiltId != this.AssaultData.Id)
      return;
    foreach (AssaultStartChecker.InternalAssaultPartyData assaultPartyData in this._partiesDic.Values)
    {
      // Only the first entry with a matching party id is merged; an unknown party changes nothing,
      // but Update still runs.
      if (assaultPartyData.PartyData != null && !(assaultPartyData.PartyData.Id != partyData.Id))
      {
        assaultPartyData.PartyData.Update(partyData);
        break;
      }
    }
    this.Update();
  }

  private void AssaultPartyReachedHandler(AssaultPartyReachedData data)
  {
    if (data.assaultId != this.AssaultData.Id)
      return;
    string partyMarchId = data.partyMarchId;
    // An arrival can come before the party is added, so a placeholder with no data is made; a
    // later add fills PartyData and keeps Reached.
    if (this._partiesDic.ContainsKey(partyMarchId))
      this._partiesDic[partyMarchId].Reached = true;
    else
      this._partiesDic[partyMarchId] = new AssaultStartChecker.InternalAssaultPartyData()
      {
        Reached = true
      };
    this.Update();
  }

  private void AssaultDeleteHandler(string id)
  {
    if (this.AssaultData.Id != id)
      return;
    this.Delete();
  }

  private void AllianceChangedHandler(UpdateTypes type)
  {
    // Only an alliance removal triggers a recompute, since Update disables starting when the user
    // has no alliance.
    if (type != UpdateTypes.Remove)
      return;
    this.Update();
  }

  public void Update()
  {
    if (this.AssaultDeleted)
      return;
    this.IsAttackStarted = this.AssaultData.Status == AssaultStatus.Running;
    if (this.IsAttackStarted || CoreBase.Game.User.Alliance == null || this._partiesDic == null)
    {
      // CurrentUnitsInCity is not reset on this path and keeps its last value.
      this.NeedUtintsToStart = 0;
      this.CanStart = false;
    }
    else
    {
      this.CurrentUnitsInCity = 0L;
      foreach (AssaultStartChecker.InternalAssaultPartyData assaultPartyData in this._partiesDic.Values)
      {
        if (assaultPartyData.Reached && assaultPartyData.PartyData != null)
          this.CurrentUnitsInCity += assaultPartyData.PartyData.UnitCount;
      }
      // With MaxUnits 1000 and a fraction of 0.8 the threshold is 800: 650 arrived units gives
      // NeedUtintsToStart 150 and no start, while 820 gives -20 and allows the start.
      float num = this.AssaultData.MaxUnits * AssaultStartChecker.AsaultStartInstantlyMinPercent;
      this.NeedUtintsToStart = (int) (num - this.CurrentUnitsInCity);
      this.CanStart = this.NeedUtintsToStart <= 0;
    }
    if (this._onChanged == null)
      return;
    this._onChanged();
  }

  /// <summary>
  /// The flag is set once and the owner is notified; after that Update returns early, so the last
  /// computed values stay frozen.
  /// </summary>
  private void Delete()
  {
    if (this.AssaultDeleted)
      return;
    this.AssaultDeleted = true;
    if (this._onChanged == null)
      return;
    this._onChanged();
  }

  private static float AsaultStartInstantlyMinPercent
  {
    get
    {
      // Read from the common constants dictionary on each access.
      return DataHelper.Dictionary.Commons[CommonConstants.AsaultStartInstantlyMinPercent].Value;
    }
  }

  private class InternalAssaultPartyData
  {
    public bool Reached;
    public AssaultPartyData PartyData;
  }
}
