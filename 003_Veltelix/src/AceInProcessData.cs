/*
 * Presents one city's Aesir enhancement queue to InProcessBlock through IInProcessData. Queue and
 * QueueContains read the city's AcesUpgradeQueue. IsDone compares the stored Aesir level with the
 * target level, and Title formats the name and target level. SpeedUp opens the speed-up panel by
 * queue key, while free boost, help and hiring are switched off or left empty.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections;

public class AceInProcessData : IInProcessData
{
	/// <summary>
	/// Given at construction. Each member looks the city up again through DataHelper.GetCity with
	/// this id instead of keeping the city object.
	/// </summary>
	private readonly int _cityId;

	public AceInProcessData(int cityId)
	{
		_cityId = cityId;
	}

	public ICollection Queue
	{
		get
		{
			return DataHelper.GetCity(_cityId).AcesUpgradeQueue.Values;
		}
	}

	public bool QueueContains(TimerData timerData)
	{
		// Expects an AceData, so any other TimerData throws an InvalidCastException here.
		// Membership is checked by QueueKey.
		return DataHelper.GetCity(_cityId).AcesUpgradeQueue.ContainsKey(((AceData)timerData).QueueKey);
	}

	public bool IsDone(TimerData timerData)
	{
		AceData ace = (AceData)timerData;
		int aceLevel = DataHelper.GetAceLevel(ace.Id, _cityId);

		// Done once the stored level reaches the target: a target of 4 counts as done at level 4
		// or higher, and not at level 3.
		return aceLevel >= ace.Level;
	}

	public string Title(TimerData timerData)
	{
		var ace = (AceData)timerData;
		return string.Format(Language.PantheonAes.AesirNEnhancedTo_N, Language.PantheonAes.Aes_Name[ace.Id].Value, Helper.FormatNumberWithSeparator(ace.Level));
	}

	public string Description
	{
		get
		{
			return Language.PantheonAes.YouAlreadyEnhancingAesForResoursesYouCantStartSameEnhancing;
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
		PanelManager.ShowAceUpgradeSpeedup(((AceData)timerData).QueueKey);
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
