/*
 * Shows one unit type's improvement tree. On creation it looks up that type's improvements in the
 * game dictionary and hands their ids, in list order, to the attack and defence slot bindings
 * under ResearchesPanel. Click raises Clicked with a boxed improvement id after a sound. Depth
 * updates restack the native widgets relative to the control's own widget and leave the researches
 * panel's widgets unchanged.
 */
using System;
using System.Collections.Generic;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class GymTreeItem : DynamicControl
{
    protected readonly UnitType _unitType;

    public GymTreeItem(UnitType unitType, string prefabName)
        : base(prefabName)
    {
        _unitType = unitType;
    }

    public event ParameterHandler<int> Clicked; 
    /// <summary>
    /// Returns without a sound when nobody listens; the argument must hold a boxed int, or the cast
    /// throws.
    /// </summary>
    public void Click(object unitImproveId)
    {
        if (Clicked == null)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base");
        Clicked((int)unitImproveId);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;

        var attackSlots = FindAndGetComponentsInChildren<UnitImproveContextBinding>("ResearchesPanel/UnitTypeAttack", false);
        var deffenceSlots = FindAndGetComponentsInChildren<UnitImproveContextBinding>("ResearchesPanel/UnitTypeDeffence", false);

        UnitImproveCategoryGroup unitImproveList;
        // A unit type missing from the dictionary leaves every slot without an improvement id.
        if (!CoreBase.Game.Dictionary.UnitImprovesByType.TryGetValue(_unitType, out unitImproveList))
        {
            return;
        }

        var attack = unitImproveList[UnitsImproveCategory.Attack];
        var deffence = unitImproveList[UnitsImproveCategory.Defense];

        // Extra slots stay unset; e.g. five slots and three attack improvements fill slots 0 to 2.
        for (var i = 0; i < attackSlots.Length; i++)
        {
            if (i >= attack.Count)
            {
                break;
            }

           attackSlots[i].ImproveId = attack[i].Id;
        }

        for (var i = 0; i < deffenceSlots.Length; i++)
        {
            if (i >= deffence.Count)
            {
                break;
            }

            deffenceSlots[i].ImproveId = deffence[i].Id;
        }
    }

    protected override void UpdateControlsDepth()
    {
        var researchesPanelTransform = Find("ResearchesPanel");
        var baseDepth = 0;

        if (UIWidget != null)
        {
            baseDepth = UIWidget.depth;
        }

        for (var i = 0; i < _nativeWidgets.Count; ++i)
        {
            var tWidget = _nativeWidgets[i];

            if (tWidget.Widget == UIWidget)
            {
                continue;
            }

            // The Unity bool test skips this check when ResearchesPanel is not found.
            if (researchesPanelTransform && tWidget.Widget.transform.IsChildOf(researchesPanelTransform))
            {
                continue;
            }

            tWidget.Widget.depth = baseDepth + tWidget.Depth + _depth;
        }
    }
}
