/*
 * Keeps the client's copy of each city's counselors in step with server counselor events and
 * re-raises them as its own events for the UI. Every server handler merges incoming data through
 * AddOrUpdateUserCounselor, where a counselor with Id 0 stands for the city's active counselor.
 * Spell power is reset from the server snapshot on each relevant event, and only the current
 * city's active counselor gets a per-frame regeneration coroutine, with at most one tracked in
 * _spellPowerUpdateCoroutine. Obtain/upgrade requirements per dictionary counselor are refilled on
 * list, add, quality and item changes, and each change also refreshes the council building's pin
 * effect.
 */
using Data;
using Braredex.Vikings.Server.API;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counselor manager is used for all the operations related with city counselors and counselor system.
/// </summary>
public class CounselorManager : BaseManager
{
	#region Inits and Destroying stuff

	/// <summary>
	/// The one regeneration coroutine this manager tracks, or null when none is running.
	/// StartUpdateSpellPower stops the previous one before storing a new one.
	/// </summary>
	private IEnumerator _spellPowerUpdateCoroutine;

	/// <summary>
	/// Subscribes to server, city view, game and building events. CityView_v2.Instance must already
	/// exist when the manager is constructed.
	/// </summary>
	public CounselorManager()
	{
		CoreBase.Server.Counselor.CounselorsListChanged += CounselorsListChangedHandler;
		CoreBase.Server.Counselor.CounselorActivatedChanged += CounselorActivatedHandler;
		CoreBase.Server.Counselor.CounselorChanged += CounselorChangedHandler;
		CoreBase.Server.Counselor.CounselorStateChanged += CounselorStateChangedHandler;

		CoreBase.Server.Counselor.CounselorLevelChanged += CounselorLevelChangedHandler;
		CoreBase.Server.Counselor.CounselorSpellPowerChanged += CounselorSpellPowerChangedHandler;
		CoreBase.Server.Counselor.CounselorQualityChanged += CounselorQualityChangedHandler;
		CoreBase.Server.Counselor.CounselorArmorChanged += CounselorArmorChangedHandler;

		CityView_v2.Instance.CityLoaded += CityLoadedHandler;

		CoreBase.Game.GameStopped += GameStoppedHandler;

		CoreBase.Server.Building.Changed += BuildingChangedHandler;
	}

	#endregion

	#region Events

	public event EmptyHandler CounselorsListChanged;

	public event ParameterHandler<CounselorData> CounselorActivatedChanged;
	public event Parameter2Handler<UpdateTypes, CounselorData> CounselorChanged;
	public event ParameterHandler<Braredex.Vikings.Server.API.Counselor.CounselorStateType> ActiveCounselorStateChanged;

	public event Parameter2Handler<CounselorData, int> CounselorLevelChanged;
	public event Parameter2Handler<CounselorData, Braredex.Vikings.Server.API.Counselor.CounselorQuality> CounselorQualityChanged;
	public event ParameterHandler<CounselorData> CounselorXpChanged;
	public event ParameterHandler<CounselorData> CounselorSpellPowerChanged;
	public event ParameterHandler<CounselorData> CounselorArmorChanged;

	public event EmptyHandler CounselorsObtainInfoChanged;

	#endregion

	#region Counselors obtain info
	private readonly Dictionary<int, CounselorObtainInfo> _counselorsObtainInfo = new Dictionary<int, CounselorObtainInfo>();
    /// <summary>
    /// Filled lazily on first read while empty, with one default entry per dictionary counselor id.
    /// GameStoppedHandler clears it, so the next read rebuilds the defaults. Entries keep default
    /// values until FillCounselorObtainInfo fills them.
    /// </summary>
    public Dictionary<int, CounselorObtainInfo> CounselorsObtainInfo
    {
        get
        {
            if (_counselorsObtainInfo.Count == 0)
            {
                foreach (KeyValuePair<int, DictionaryInfo.Counselor> counselorDictPair in CoreBase.Game.Dictionary.Counselors)
                {
                    _counselorsObtainInfo[counselorDictPair.Key] = new CounselorObtainInfo();
                }
            }
            return _counselorsObtainInfo;
        }
    }

	/// <summary>
	/// Requirements for obtaining or upgrading one counselor: the price item, how many of it the
	/// user holds, how many are needed, and whether every virtual price is currently affordable.
	/// </summary>
	public class CounselorObtainInfo
	{
		private const string PREFS_BONUSES_TAB_MARKER_VISIBILITY = "cslmv_";

		public int CounselorId;
		public int PriceItemId;
		public long ObtainedCount;
		public long CountToObtain;
		public bool CanObtain;

		/// <summary>
		/// Persisted per counselor in PlayerPrefs under the prefix plus the id, for example
		/// "cslmv_7" for id 7, and stored as 1 or 0. While CounselorId is still 0 (an unfilled
		/// entry), reads return false and writes are ignored.
		/// </summary>
		public bool RecentlyUpgraded
		{
			get
			{
				if (CounselorId <= 0)
					return false;

				return PlayerPrefs.GetInt(PREFS_BONUSES_TAB_MARKER_VISIBILITY + CounselorId) > 0;
			}
			set
			{
				if (CounselorId <= 0)
					return;

				PlayerPrefs.SetInt(PREFS_BONUSES_TAB_MARKER_VISIBILITY + CounselorId, value ? 1 : 0);
				// Flushes to disk at once so the flag survives a restart.
				PlayerPrefs.Save();
			}
		}
	}
	#endregion

	#region Server events

	/// <summary>
	/// Merges every listed counselor and resets its spell power. All obtain info is then recomputed
	/// before CounselorsListChanged fires, so listeners read fresh requirements.
	/// </summary>
	private void CounselorsListChangedHandler(CounselorListEventData data)
    {
        for (int index = 0; index < data.List.Count; index++)
        {
            CounselorData counselor = AddOrUpdateUserCounselor(data.CityId, data.List[index]);
            StartUpdateSpellPower(counselor);
        }

	    UpdateObtainsInfo();

		if (CounselorsListChanged != null)
			CounselorsListChanged();
	}

	private void CounselorActivatedHandler(CounselorEventData data)
	{
		CityData city = User.GetCity(data.CityId);
		CounselorData counselor = AddOrUpdateUserCounselor(data);
		// This must happen before StartUpdateSpellPower, which starts the coroutine only for the
		// current city's ActiveCounselor, compared by reference.
		city.ActiveCounselor = counselor;

		if (CounselorActivatedChanged != null)
			CounselorActivatedChanged(counselor);

		StartUpdateSpellPower(counselor);
	}

	private void CounselorStateChangedHandler(Braredex.Vikings.Server.API.Counselor.CounselorStateType state)
	{
		// Always written to the current city, because the event carries no city id.
		CoreBase.Game.User.CurrentCity.ActiveCounselorState = state;

		if (ActiveCounselorStateChanged != null)
			ActiveCounselorStateChanged(state);
	}

	private void CounselorChangedHandler(UpdateTypes type, CounselorEventData data)
	{
		CounselorData counselor = AddOrUpdateUserCounselor(data);
		if (counselor == null)
			return;

		if (CounselorChanged != null)
			CounselorChanged(type, counselor);

		// A newly added counselor is flagged as recently upgraded, its requirements are refilled
		// for the next quality, its regeneration is started, and the new-counselor dialog opens.
		if (type == UpdateTypes.Add)
		{
			var instance = CounselorsObtainInfo[counselor.Id];
			instance.RecentlyUpgraded = true;
			if (FillCounselorObtainInfo(counselor.Id, instance))
				FireObtainInfoChanged();

			StartUpdateSpellPower(counselor);
			OpenNewCounselorDialog(counselor.Id);
		}
	}

	/// <summary>
	/// User accept a counselor. New counselor dialog must be opened.
	/// </summary>
	/// <param name="counselorId"></param>
	private void OpenNewCounselorDialog(int counselorId)
	{
		SoundManager.Instance.PlaySoundByName("level_up");

		PanelData data = new PanelData();
		data.Set("counselorId", counselorId);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CounselorNewObtainedDialog>(), data,-1f);
	}

	#region Level & Xp & quality changing
	private void CounselorLevelChangedHandler(CounselorEventData data)
	{
		var city = CoreBase.Game.User.GetCity(data.CityId);
		// Captured before the merge because AddOrUpdateUserCounselor updates the stored object in
		// place, so the old value would otherwise be lost. Id 0 reads from the active counselor,
		// and an unknown id counts as level 0.
		int oldLevel = data.Counselor.Id == 0
			? (city.ActiveCounselor != null ? city.ActiveCounselor.Level : 0)
			: (city.Counselors.ContainsKey(data.Counselor.Id) ? city.Counselors[data.Counselor.Id].Level : 0);
		var counselor = AddOrUpdateUserCounselor(data);
		if (counselor == null)
			return;

		// XP is reported on every level event, while CounselorLevelChanged fires only on an
		// increase. For example, old level 3 and new level 4 fires with (counselor, 3), and an
		// unchanged level 3 fires nothing.
		if (CounselorXpChanged != null)
			CounselorXpChanged(counselor);

		if (CounselorLevelChanged != null && counselor.Level > oldLevel)
			CounselorLevelChanged(counselor, oldLevel);
	}

	private void CounselorQualityChangedHandler(CounselorEventData data)
	{
		var city = CoreBase.Game.User.GetCity(data.CityId);
		// Same capture-before-merge pattern as for level, with None used when no previous
		// counselor is known.
		var oldQuality = data.Counselor.Id == 0
			? (city.ActiveCounselor != null ? city.ActiveCounselor.Quality : Braredex.Vikings.Server.API.Counselor.CounselorQuality.None)
			: (city.Counselors.ContainsKey(data.Counselor.Id) ? city.Counselors[data.Counselor.Id].Quality : Braredex.Vikings.Server.API.Counselor.CounselorQuality.None);
		var counselor = AddOrUpdateUserCounselor(data);
		if (counselor == null)
			return;
		// Relies on the enum ordering, so only a rise in quality refreshes requirements, raises
		// the event and opens the upgrade dialog. A drop or unchanged quality only merges the
		// data.
		if (counselor.Quality > oldQuality)
		{
			var instance = CoreBase.Game.CounselorManager.CounselorsObtainInfo[counselor.Id];
			instance.RecentlyUpgraded = true;
			if (FillCounselorObtainInfo(counselor.Id, instance))
				FireObtainInfoChanged();

			if (CounselorQualityChanged != null)
				CounselorQualityChanged(counselor, oldQuality);

			OpenCounselorUpgradedDialog(counselor);
		}
	}

	private void CounselorSpellPowerChangedHandler(CounselorEventData data)
	{
		var counselor = AddOrUpdateUserCounselor(data);
		if (counselor == null)
			return;
		// Reported to listeners as a generic Update, then local regeneration restarts from the new
		// server values.
		if (CounselorChanged != null)
			CounselorChanged(UpdateTypes.Update, counselor);

		StartUpdateSpellPower(counselor);
	}

	private void CounselorArmorChangedHandler(CounselorEventData data)
	{
		var counselor = AddOrUpdateUserCounselor(data);
		if (counselor == null)
			return;

		if (CounselorArmorChanged != null)
			CounselorArmorChanged(counselor);
    }
    #endregion

    #region Spell power updating
    /// <summary>
    /// Start spell power updating anyway to fix counselor restore time.
    /// </summary>
    /// <param name="counselor"></param>
    private void StartUpdateSpellPower(CounselorData counselor)
	{
		// Seeds the locally interpolated values from the server snapshot. The event fires for
		// every counselor, but only the current city's active counselor continues to regenerate.
		counselor.SpellPowerRestoreTime = counselor.ServerSpellPowerTime;
		counselor.SpellPowerFloat = counselor.ServerSpellPower;
		counselor.SpellPowerDouble = counselor.ServerSpellPower;

		FireCounselorSpellPowerChanged(counselor);

		if (counselor != CoreBase.Game.User.CurrentCity.ActiveCounselor)
		{
			return;
		}

		// Stops any earlier coroutine so two coroutines never advance the same values at once.
		StopUpdateSpellPower();
		_spellPowerUpdateCoroutine = CounselorSpellPowerUpdateCoroutine(counselor);
		CoreBase.Game.StartCoroutine(_spellPowerUpdateCoroutine);
	}

	private void StopUpdateSpellPower()
	{
		if (_spellPowerUpdateCoroutine == null)
			return;

		CoreBase.Game.StopCoroutine(_spellPowerUpdateCoroutine);
		_spellPowerUpdateCoroutine = null;
	}
	#endregion

	public void UpdateCouncilPinn()
	{
		// Finds the city's council buildings and sets each one's pin from the obtain info. A
		// loaded view is updated at once, and a view still loading is updated from its
		// BuildingLoaded event. A council without a view ends the whole pass.
		List<BuildingData> buldings = DataHelper.GetBuildingsByType<BuildingData>(DictionaryInfo.BuildingType.Council, 0);
		if (buldings == null || buldings.Count < 1)
			return;

		foreach (BuildingData buldingData in buldings)
		{
			BuildingView bv = CityView_v2.Instance.GetBuildingViewByKey(buldingData.Key);
			if (bv == null)
			{
				return;
			}

			if (bv.IsLoaded)
			{
				BuildingLoadedHandler(bv);
			}
			else
			{
				bv.BuildingLoaded += BuildingLoadedHandler;
			}
		}
	}

	private void CityLoadedHandler()
	{
		UpdateCouncilPinn();
	}

	private void BuildingLoadedHandler(BuildingView buildingView)
	{
		// Unsubscribes first so that a handler attached while the view was loading runs only once.
		buildingView.BuildingLoaded -= BuildingLoadedHandler;
		if (buildingView == null)
			return;

		// The pin is shown when at least one counselor can currently be obtained or upgraded.
		bool needPinn = false;
		foreach (KeyValuePair<int, CounselorObtainInfo> counselorObtainInfoPair in CoreBase.Game.CounselorManager.CounselorsObtainInfo)
			if (counselorObtainInfoPair.Value.CanObtain)
			{
				needPinn = true;
				break;
			}

		buildingView.EnablePinnEffect(needPinn);
	}

	/// <summary>
	/// Clears the data on the destroy.
	/// </summary>
	private void GameStoppedHandler()
	{
		// Drops the ItemsChanged subscription added by BuildingChangedHandler and clears the
		// cached obtain info.
		CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
		CounselorsObtainInfo.Clear();
		StopUpdateSpellPower();
	}

	/// <summary>
	/// Counselors the spell power update coroutine.
	/// </summary>
	/// <param name="counselor">The counselor.</param>
	/// <returns></returns>
	private IEnumerator CounselorSpellPowerUpdateCoroutine(CounselorData counselor)
	{
		// Gap still to restore. A full counselor or a zero restore time means there is nothing to
		// animate, so the coroutine clears its own handle and ends.
		int spellPowerDelta = counselor.SpellPowerMax - counselor.ServerSpellPower;
		if (spellPowerDelta <= 0 || counselor.ServerSpellPowerTime <= 0)
		{
			StopUpdateSpellPower();
			yield break;
		}

		// Points per unit of ServerSpellPowerTime, which the loop counts down in seconds. For
		// example, max 100, server 40 and time 30 gives 60/30 = 2 points per second.
		double restoreSpeed = (double)spellPowerDelta / counselor.ServerSpellPowerTime;

		// Starts from the values StartUpdateSpellPower just seeded.
		float spellPower = counselor.SpellPowerFloat;
		double spellPowerDouble = counselor.SpellPowerDouble;
		float restoreTime = counselor.SpellPowerRestoreTime;
		// Countdown that limits the change event to about once per second of game time, instead of
		// every frame.
		float updateTime = 1;

		// The first frame after start adds nothing; accumulation begins on the following frame.
		yield return null;

		while (true)
		{
			yield return null;

			// Float and double are advanced side by side, and both are stored on the counselor
			// every frame.
			restoreTime -= Time.deltaTime;
			spellPower += (float)restoreSpeed * Time.deltaTime;
			spellPowerDouble += restoreSpeed * Time.deltaTime;

			counselor.SpellPowerFloat = spellPower;
			counselor.SpellPowerDouble = spellPowerDouble;
			counselor.SpellPowerRestoreTime = restoreTime;
			updateTime -= Time.deltaTime;
			if (updateTime < 0)
			{
				FireCounselorSpellPowerChanged(counselor);
				// Adds one second back and keeps the overshoot, so an updateTime of -0.02 becomes
				// 0.98 and the cadence does not drift.
				updateTime++;
			}

			// Stops once SpellPower has reached the maximum and the restore countdown has run out.
			// The values are then lifted to at least the maximum and a final event is sent.
			if (counselor.SpellPower >= counselor.SpellPowerMax && counselor.SpellPowerRestoreTime <= 0)
			{
				counselor.SpellPowerFloat = counselor.SpellPowerMax > counselor.SpellPowerFloat ? counselor.SpellPowerMax : counselor.SpellPowerFloat;
				counselor.SpellPowerDouble = Mathf.Max((float)counselor.SpellPowerMax, (float)counselor.SpellPowerDouble);

				counselor.SpellPowerRestoreTime = 0;
				FireCounselorSpellPowerChanged(counselor);

				break;
			}
		}

		// Clears the stored handle after a natural finish.
		StopUpdateSpellPower();
	}
	
	/// <summary>
	/// Fires counselor spell power changed event.
	/// It needed for update value from GUI.
	/// </summary>
	/// <param name="counselor">The counselor.</param>
	private void FireCounselorSpellPowerChanged(CounselorData counselor)
	{
		if (CounselorSpellPowerChanged != null)
			CounselorSpellPowerChanged(counselor);
	}

	private CounselorData AddOrUpdateUserCounselor(CounselorEventData data)
	{
		return AddOrUpdateUserCounselor(data.CityId, data.Counselor);
	}

	/// <summary>
	/// Id 0 updates the city's active counselor in place and returns null when there is none.
	/// Callers check for null and then stop. Any other id is merged into the stored counselor, or
	/// added when it is new.
	/// </summary>
	private CounselorData AddOrUpdateUserCounselor(int cityId, CounselorData counselor)
	{
		CityData city = User.GetCity(cityId);

		CounselorData counselorData = null;

		if (counselor.Id == 0)
		{
			counselorData = city.ActiveCounselor;
			if (counselorData != null)
				counselorData.Update(counselor);

			return counselorData;
		}

		counselorData = city.TryGetCounselorData(counselor.Id);

		if (counselorData != null)
		{
			counselorData.Update(counselor);
		}
		else
		{
			// The incoming object itself becomes the stored one, so later events update this same
			// instance.
			city.Counselors[counselor.Id] = counselor;
			counselorData = city.Counselors[counselor.Id];
		}

		return counselorData;
	}

	/// <summary>
	/// User must see counselor upgrade dialog.
	/// </summary>
	/// <param name="counselorData"></param>
	private void OpenCounselorUpgradedDialog(CounselorData counselorData)
	{
		SoundManager.Instance.PlaySoundByName("level_up");

		PanelData data = new PanelData();
		data.Set("counselorData", counselorData);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CounselorUpgradedDialog>(), data, -1f);
	}

	private void BuildingChangedHandler(UpdateTypes type, BuildingEventData data)
	{
        // Removals are ignored. Any other change that includes a council building triggers a
        // refresh of counselor data.
        if (type == UpdateTypes.Remove)
            return;

		bool isCouncil = false;
		foreach (BuildingData buildingData in data.List)
		{
			if (buildingData.Building.Type != DictionaryInfo.BuildingType.Council)
                continue;
			isCouncil = true;
			break;
		}
		if (!isCouncil)
			return;

		// council level up -> update info about counselors & then send obtaining information
        CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
        CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
		// The reply comes back through CounselorsListChangedHandler, which recomputes the obtain
		// info.
		CoreBase.Server.Counselor.GetCounselorsList(CoreBase.Game.User.CurrentCityId);
		UpdateCouncilPinn();
	}

	private void ItemsChangedHandler(UpdateTypes type, List<int> items)
    {
        // Only counselors whose price item is among the changed ids are refilled.
        UpdateObtainsInfo(items);
    }

	private void FireObtainInfoChanged()
	{
		if (CounselorsObtainInfoChanged != null)
			CounselorsObtainInfoChanged();

		// CanObtain may have changed, so the council pin is recalculated as well.
		UpdateCouncilPinn();
	}

	/// <summary>
	/// Fills the obtains requirements collection.
	/// </summary>
	private void UpdateObtainsInfo(List<int> forThisItemsOnly = null)
    {
		// ORs the results so the event fires at most once for the whole pass.
		var changed = false;
        foreach (var counselorDictPair in CoreBase.Game.Dictionary.Counselors)
        {
            changed |= FillCounselorObtainInfo(counselorDictPair.Key, CounselorsObtainInfo[counselorDictPair.Key], forThisItemsOnly);
        }
	    if (changed)
		    FireObtainInfoChanged();
    }

	/// <summary>
	/// Picks the quality-upgrade entry that applies. An owned counselor uses its next quality, or
	/// its current quality when already at max. An unowned counselor uses the start quality. The
	/// method returns false only when the item filter skips this counselor; otherwise it returns
	/// true, even if no value changed.
	/// </summary>
	private bool FillCounselorObtainInfo(int counselorId, CounselorObtainInfo obtainInfoToFill, List<int> forThisItemsOnly = null)
    {
        DictionaryInfo.Counselor counselorData = CoreBase.Game.Dictionary.Counselors[counselorId];
        CounselorData userCounselor = CoreBase.Game.User.CurrentCity.TryGetCounselorData(counselorId);

        // Determine the next upgrade data
        DictionaryInfo.CounselorQualityUpgradeInfo qualityInfo = null;
        bool isMaxQuality = false;
        if (userCounselor != null)
        {
            isMaxQuality = userCounselor.Quality == counselorData.MaxQuality;
            Braredex.Vikings.Server.API.Counselor.CounselorQuality nextQuality = isMaxQuality ? userCounselor.Quality : counselorData.QualityUpgrades[userCounselor.Quality].NextQuality;
            qualityInfo = counselorData.QualityUpgrades[nextQuality];
        }
        else
            qualityInfo = counselorData.QualityUpgrades[counselorData.StartQuality];

        // check if we get calculating info only about some items
        if (forThisItemsOnly != null && !forThisItemsOnly.Contains(qualityInfo.PriceItemId))
            return false;

        // Now we need to fill the data
        DictionaryInfo.Obtains obtains = qualityInfo.Obtains;
        // Written before the filter check can matter to later readers, so the price item always
        // matches the chosen quality entry.
        obtainInfoToFill.PriceItemId = qualityInfo.PriceItemId;
        ItemData userItem = DataHelper.GetUserItem(obtainInfoToFill.PriceItemId);
        obtainInfoToFill.CounselorId = counselorId;
        // Zero when the user has none of the price item.
        obtainInfoToFill.ObtainedCount = userItem != null ? userItem.Count : 0;
        if (isMaxQuality)
        {
            // At max quality nothing is left to obtain.
            obtainInfoToFill.CountToObtain = 0;
            obtainInfoToFill.CanObtain = false;
        }
        else
        {
            // Obtainable only when virtual prices exist and none of them is a problem for the
            // current city.
            bool canObtain = true;
            var condition = obtains.Virtual;
            if (condition != null && condition.Prices != null)
                 for (int j = 0, m = condition.Prices.Count; j < m; j++)
                {
                    var price = condition.Prices[j];
                    if (DataHelper.IsProblem(price, CoreBase.Game.User.CurrentCityId, 1.0, 1.0, false))
                        canObtain = false;
                    if (price.Type == Braredex.Vikings.Server.API.Dictionary.PriceType.Item)
					{
						var itemPrice = price as DictionaryInfo.ItemPrice;
                        // CountToObtain comes from the item price that matches PriceItemId. If no
                        // price matches, the previous value stays.
                        if (itemPrice != null && obtainInfoToFill.PriceItemId == itemPrice.ItemId)
                            obtainInfoToFill.CountToObtain = itemPrice.Value;
                    }
                }
            else
                canObtain = false;
            obtainInfoToFill.CanObtain = canObtain;
        }
		return true;
    }
	#endregion
}
