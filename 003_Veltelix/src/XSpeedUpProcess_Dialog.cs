/// <summary>
/// Texts of the SpeedUpProcess_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XSpeedUpProcess_Dialog
{
    public XSpeedUpProcess_Dialog()
    {
    }

    public string BoostFinishProcess
    {
        get
        {
            return (string)Language.listId["id21341"];
        }
    }

    public string BuildingIsImprovedUpToLevel
    {
        get
        {
            return (string)Language.listId["id21342"];
        }
    }

    public string CollectingResourcesInProgress
    {
        get
        {
            return (string)Language.listId["id21343"];
        }
    }

    public string ProgressOfPerformance
    {
        get
        {
            return (string)Language.listId["id21344"];
        }
    }

    public string ResearchIsImprovedUpToLevel
    {
        get
        {
            return (string)Language.listId["id21345"];
        }
    }

    public string ResearchesInProgress
    {
        get
        {
            return (string)Language.listId["id21346"];
        }
    }

    public string TrainingWarriorInProgress
    {
        get
        {
            return (string)Language.listId["id21347"];
        }
    }

    public string Win_Name
    {
        get
        {
            return (string)Language.listId["id21348"];
        }
    }

    public string YourTroopCapturedLocation
    {
        get
        {
            return (string)Language.listId["id21349"];
        }
    }
}
