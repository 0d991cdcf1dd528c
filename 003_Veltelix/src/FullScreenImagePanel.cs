/*
 * Looks up the unit named by the "unitId" panel data in the game dictionary. When the unit is
 * found, the caption becomes its name for the "fraction" value. Full-screen content built from the
 * unit's skin is then added.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class FullScreenImagePanel : CaptionPanel
{
    #region dynamic_content

    protected override void CreateControls ()
    {
        base.CreateControls();

        UnitId unitId = Data.Get<UnitId>("unitId");
        DictionaryInfo.Unit unit = CoreBase.Game.Dictionary.Units[unitId];

        if (unit != null)
        {
            int fraction = Data.Get<int>("fraction");
            Caption = DataHelper.GetUnitName(unitId, fraction);
        }

        AddChild<UnitFullscreenContent>(new UnitFullscreenContent(DataHelper.GetUnitSkin(unit)));
    }
        
    #endregion dynamic_content
}
