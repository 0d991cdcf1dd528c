/*
 * Presents the alliance city's research queue to InProcessBlock through IInProcessData.
 * QueueContains looks up ExplorationsQueue by the generic TimerKey, but SpeedUp passes the
 * ResearchData QueueKey to the speed-up panel. IsDone compares the stored research level with the
 * target, and Title shows the research name and target level. Boost, help and hire stay off.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections;

public class AllianceCityResearchInProcessData : IInProcessData
{
	public ICollection Queue
	{
		get
		{
			return CoreBase.Game.User.AllianceCity.ExplorationsQueue.Values;
		}
	}

	public bool QueueContains(TimerData timerData)
	{
		// No cast is needed here, so any TimerData whose TimerKey matches a queue entry is
		// accepted.
		return CoreBase.Game.User.AllianceCity.ExplorationsQueue.ContainsKey(timerData.TimerKey);
	}

	public bool IsDone(TimerData timerData)
	{
		var research = (ResearchData)timerData;
		var researches = CoreBase.Game.User.AllianceCity.Researches;
		// Research types absent from Researches count as not done. Otherwise a stored level of 5
		// against a target of 5 is done.
		return researches.ContainsKey(research.AllianceResearchType) && (researches[research.AllianceResearchType] >= research.Level);
	}

	public string Title(TimerData timerData)
	{
		var research = (ResearchData)timerData;
		// Research_Name is indexed by the integer value of the research's AllianceResearchType.
		return string.Format(Language.SpeedUpProcess_Dialog.ResearchIsImprovedUpToLevel,
			Language.ClanCity.Research_Name[(int)research.Research.AllianceResearchType], research.Level);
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
		ResearchData research = (ResearchData)timerData;
		PanelManager.ShowAllianceResearchSpeedup(research.QueueKey);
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
