/*
 * Presents the alliance city's recipe research timers to InProcessBlock through IInProcessData,
 * keyed by RecipeId rather than a queue key. Queue reads RecipeResearches, and IsDone looks for
 * the recipe in the learned Recipes collection. SpeedUp opens the recipe speed-up panel, while
 * boost, help and hire stay off.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections;

public class AllianceCityRecipeInProcessData : IInProcessData
{
	public ICollection Queue
	{
		get
		{
			return CoreBase.Game.User.AllianceCity.RecipeResearches.Values;
		}
	}

	public bool QueueContains(TimerData timerData)
	{
		return CoreBase.Game.User.AllianceCity.RecipeResearches.ContainsKey(((AllianceCityRecipeResearchData)timerData).RecipeId);
	}

	public bool IsDone(TimerData timerData)
	{
		AllianceCityRecipeResearchData data = (AllianceCityRecipeResearchData)timerData;
		// There is no level to compare: the research is done as soon as its recipe id is in the
		// learned set.
		return CoreBase.Game.User.AllianceCity.Recipes.Contains(data.RecipeId);
	}

	public string Title(TimerData timerData)
	{
		// The title is the name of the armor the recipe makes, passed as the single argument of
		// the ExaminedDraft format.
		return string.Format(Language.ClanCity.ExaminedDraft, ((AllianceCityRecipeResearchData)timerData).Recipe.Armor.Name);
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
			// Finished recipe studies show a study-specific text instead of the ProcessCompleted
			// message the other adapters use.
			return Language.ClanCity.StudyCompleted;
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
		AllianceCityRecipeResearchData building = (AllianceCityRecipeResearchData)timerData;
		PanelManager.ShowAllianceCityRecipeSpeedup(building.RecipeId);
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
