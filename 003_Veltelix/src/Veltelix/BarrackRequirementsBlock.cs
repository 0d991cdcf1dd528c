/*
 * Shows the unmet requirements for training the selected unit in the player's current city. The
 * block hides itself when there are none, or when the unit is already in that city's training
 * queue.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix {
public class BarrackRequirementsBlock : global::BarrackRequirementsBlock
{
    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        // Old requirement rows are cleared on every update before new ones are filled.
        CleanChilds();
        RequirementsText = Language.Units_Dialog.RequirementsForTrainingWarrior;
        CityData ownerCity = CoreBase.Game.User.CurrentCity;
        UnitId unitId = Data.Get<UnitId>("unitId");
        // With no unit selected, the block keeps its previous visibility and shows no rows.
        if (unitId == UnitId.Empty)
            return;

        DictionaryInfo.Unit unit = CoreBase.Game.Dictionary.Units[unitId];
        if (unit != null)
        {
            string queue = string.Empty;
            foreach (var item in ownerCity.UnitsQueue)
            {
                if (item.Value.Id == unit.Id)
                {
                    queue = item.Key;
                    break;
                }
            }
            // A matching queue entry hides the block only when its key is non-empty.
            if (!string.IsNullOrEmpty(queue))
            {
                Visible = false;
                return;
            }
        }

        DictionaryInfo.Condition conditions = DataHelper.GetUpgradeProblems(ownerCity.Id, unit, 1, 1);
        if (conditions.Requirements.Count == 0)
        {
            Visible = false;
            return;
        }
        // The block is shown only after the rows are filled from the same conditions that were
        // just counted.
        FillRequirements(conditions);
        Visible = true;
    }
}
}
