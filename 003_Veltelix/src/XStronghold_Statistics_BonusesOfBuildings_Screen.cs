/*
 * Holds the bonuses-of-buildings screen's texts. Single labels are plain properties that read
 * Language.listId on every access. The three grouped blocks are JSONArrays that Language.AddRange
 * fills on first access from a comma-separated key list, and private fields then cache them. Each
 * block keeps the contents it got on its first read, and every caller shares the same array
 * instance.
 */
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

public class XStronghold_Statistics_BonusesOfBuildings_Screen {

    /// <summary>
    /// This field is null until Statistic_CommonBlock is first read, and after that it holds the
    /// one shared array.
    /// </summary>
    private SimpleJson.JSONArray _Statistic_CommonBlock;
    
    private SimpleJson.JSONArray _Statistic_MilitaryBlock;
    
    private SimpleJson.JSONArray _Statistics_ConvoysBlock;
    

    public string AdditionalInformationAboutAttack => (string) Language.listId["id2682"];
    public string AttackOfForces => (string) Language.listId["id2548"];
    public string CapacityOfForces => (string) Language.listId["id2549"];
    public string CaravanStatistics => (string) Language.listId["id7716"];
    public string DefenceOfCity => (string) Language.listId["id2547"];
    public string ProtectionAgainstAttacks => (string) Language.listId["id2681"];
    public string SpeedOfMarches => (string) Language.listId["id2552"];
    public string SpeedOfResearchesImprovement => (string) Language.listId["id2551"];
    public string SpeedOfTrainingWarriors => (string) Language.listId["id2550"];

    public SimpleJson.JSONArray Statistic_CommonBlock {
        get {
            // The null check makes the build run once per instance. Because the same array is
            // returned afterwards, a caller that modifies it changes what every later reader sees.
            if( _Statistic_CommonBlock != null )
                return _Statistic_CommonBlock;
            _Statistic_CommonBlock = new JSONArray();
            // Six keys are passed as one string, in the order they are handed to AddRange.
            Language.AddRange(_Statistic_CommonBlock, "id8250,id8251,id8252,id8253,id11364,id11365");
            return _Statistic_CommonBlock;
        }
    }

    public SimpleJson.JSONArray Statistic_MilitaryBlock {
        get {
            if( _Statistic_MilitaryBlock != null )
                return _Statistic_MilitaryBlock;
            _Statistic_MilitaryBlock = new JSONArray();
            // Nine keys; the list is used only while the field is still null, so later reads never
            // repeat the fill.
            Language.AddRange(_Statistic_MilitaryBlock, "id8237,id8238,id8239,id8240,id8241,id8242,id8243,id8244,id8245");
            return _Statistic_MilitaryBlock;
        }
    }

    public SimpleJson.JSONArray Statistics_ConvoysBlock {
        get {
            if( _Statistics_ConvoysBlock != null )
                return _Statistics_ConvoysBlock;
            _Statistics_ConvoysBlock = new JSONArray();
            // Four keys, built into the convoys block under the same once-only rule as the other
            // two blocks.
            Language.AddRange(_Statistics_ConvoysBlock, "id8246,id8247,id8248,id8249");
            return _Statistics_ConvoysBlock;
        }
    }

}
