/*
 * Presents the alliance city's construction queue to InProcessBlock through IInProcessData. Queue
 * and QueueContains read ConstructionsQueue on the current user's AllianceCity, and IsDone checks
 * the Buildings dictionary. Title picks a constructing or upgrading label, and SpeedUp opens the
 * alliance building speed-up panel by queue key. Boost, help and hire members return off values or
 * do nothing.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections;
using System.Collections.Generic;

public class AllianceCityBuildingInProcessData : IInProcessData
{
	public ICollection Queue
	{
		get
		{
			return CoreBase.Game.User.AllianceCity.ConstructionsQueue.Values;
		}
	}

	public bool QueueContains(TimerData timerData)
	{
		return CoreBase.Game.User.AllianceCity.ConstructionsQueue.ContainsKey(((AllianceCityBuildingData)timerData).QueueKey);
	}

	public bool IsDone(TimerData timerData)
	{
		AllianceCityBuildingData building = (AllianceCityBuildingData)timerData;
		Dictionary<string, AllianceCityBuildingData> buildings = CoreBase.Game.User.AllianceCity.Buildings;
		// A building missing from Buildings counts as not done, and the ContainsKey check keeps
		// the indexer from throwing. Otherwise a queued level 3 entry is done once the stored
		// building is at level 3 or above.
		return buildings.ContainsKey(building.Key) && (buildings[building.Key].Level >= building.Level);
	}

	/// <summary>
	/// Only Building and Upgrade are ever chosen in Title.
	/// </summary>
	private enum ProcessType
	{
		Building,
		Upgrade,
		Destruction
	}

	public string Title(TimerData timerData)
	{
		AllianceCityBuildingData building = (AllianceCityBuildingData)timerData;
		// Level 1 means the building is new, so it gets the constructing text. Any higher level
		// gets the upgrade text with the target level filled in.
		var type = (building.Level == 1) ? ProcessType.Building : ProcessType.Upgrade;
		switch (type)
		{
			case ProcessType.Building:
				return string.Format(Language.Message.ConstructingN, DataHelper.GetBuildingName(building));
			case ProcessType.Upgrade:
				return string.Format(Language.Message.UpgradingNToLevelN, DataHelper.GetBuildingName(building), building.Level);
		}

		return string.Format(Language.Message.RemovingBuilding, DataHelper.GetBuildingName(building));
	}

	public string Description
	{
		get
		{
			return Language.Message.YouAlreadyHaveSimilarProcessStronghold;
		}
	}

	public string DoneText
	{
		get
		{
			return Language.Message.ProcessCompleted;
		}
	}

	public string CancelText
	{
		get
		{
			return Language.ClanCity.ProcessCancel;
		}
	}

	public void SpeedUp(TimerData timerData)
	{
		AllianceCityBuildingData building = (AllianceCityBuildingData)timerData;
		PanelManager.ShowAllianceCityBuildingSpeedup(building.QueueKey);
	}

	public bool FreeBoostEnabled
	{
		get
		{
			return false;
		}
	}

	public FreeSpeedupProcessType FreeSpeedupProcessType
	{
		get
		{
			return FreeSpeedupProcessType.Undefined;
		}
	}

	public void Complete(TimerData timerData)
	{
	}

	public bool HelpEnabled
	{
		get
		{
			return false;
		}
	}

	public HelpType HelpType
	{
		get
		{
			return HelpType.Undefined;
		}
	}

	public void Help(TimerData timerData)
	{
	}

	public BoostType BoostType
	{
		get
		{
			return BoostType.Undefined;
		}
	}

	public void HireSecond()
	{
	}

	public string HireDescription
	{
		get
		{
			return null;
		}
	}
}
