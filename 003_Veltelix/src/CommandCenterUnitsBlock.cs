/*
 * Builds a block that lists an army's units in rows of ArmyUnit controls and exposes bindable
 * caption, unit total, formatted total and content offset. The unit list can arrive through
 * SetUnits before or after the control is created. UpdateUnits runs from CreateControls and again
 * from SetUnits once created, so the list ends up drawn either way. Each rebuild clears the
 * children, sums the counts and stores the total in UnitCount, which PreferableSize passes to the
 * size controller.
 */
using EZData;
using System.Collections.Generic;
using UnityEngine;

public class CommandCenterUnitsBlock : DynamicControl
{
    readonly Property<string> _privateCaptionProperty = new Property<string>();
    public Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
    public string Caption { get { return CaptionProperty.GetValue(); } set { CaptionProperty.SetValue(value); } }

    readonly Property<string> _privateUnitCountStringProperty = new Property<string>();
    public Property<string> UnitCountStringProperty { get { return _privateUnitCountStringProperty; } }
    public string UnitCountString { get { return UnitCountStringProperty.GetValue(); } set { UnitCountStringProperty.SetValue(value); } }

    readonly Property<long> _privateUnitCountProperty = new Property<long>();
    public Property<long> UnitCountProperty { get { return _privateUnitCountProperty; } }
    public long UnitCount { get { return UnitCountProperty.GetValue(); } set { UnitCountProperty.SetValue(value); } }

    readonly Property<Vector3> _privateContentPositionProperty = new Property<Vector3>();
    public Property<Vector3> ContentPositionProperty { get { return _privateContentPositionProperty; } }
    public Vector3 ContentPosition { get { return ContentPositionProperty.GetValue(); } set { ContentPositionProperty.SetValue(value); } }

    List<ArmyBaseBlock.UnitData> _units;
    readonly bool _showDetails;
    readonly bool _isMyUnit;
    readonly bool _isDismissal;

    protected bool IsMyUnit { get { return _isMyUnit; } }

    public override Transform ContentTransform { get { return Find("units/content"); } }
    public override Point PreferableSize
    {
        get
        {
            // The size depends on the number of units, so the parameter is set before the base
            // class computes the size; it reflects the total from the last UpdateUnits.
            _preferableSizeController.SetParameter("unitCount", UnitCount);
            return base.PreferableSize;
        }
    }


    public CommandCenterUnitsBlock(string caption, bool showDetails = false, bool isMyUnit = false, bool isDismissal = false)
        : base("BuildingsPanel/CommandCenter/Units/Units")
    {
        Caption = caption;
        _showDetails = showDetails;
        _isMyUnit = isMyUnit;
        _isDismissal = isDismissal;
    }

    public void SetUnits(List<ArmyBaseBlock.UnitData> units)
    {
        // The list is kept even before creation, so CreateControls can draw it later.
        _units = units;

        if (!IsCreated)
            return;

        UpdateUnits();
    }

    protected virtual void UpdateUnits()
    {
        // With no list yet, nothing is built and UnitCount keeps its previous value.
        if (_units == null)
            return;

        // This is paired with LockUpdate(false) at the end, so any early return added between them
        // would leave the block locked.
        LockUpdate(true);
        CleanChilds();

        long count = 0;

        DynamicControl unitLine = null;

        foreach (var unitData in _units)
        {
            // A new row starts once the current one holds more than 3 ArmyUnit controls, so rows
            // hold up to four; nine units with counts above zero give rows of 4, 4 and 1.
            if (unitLine == null || unitLine.GetChildsCount<ArmyUnit>() > 3)
            {
                if (unitLine != null)
                    AddChild(new SpacingControl(1, 10));
                unitLine = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
                AddChild(unitLine);
            }

            // The spacer is added between any existing children of the row, including earlier
            // spacers.
            if (unitLine.ChildCount > 0)
                unitLine.AddChild(new SpacingControl(2, 1));

            long unitCount = unitData.Count;

            // Entries with a count of zero get no ArmyUnit control but still add zero to the
            // total.
            if (unitCount > 0)
                unitLine.AddChild<ArmyUnit>(IoCSetup.Resolve<ArmyUnit>(unitData, ArmyUnit.UnitCounterType.Default, _showDetails, _isMyUnit, _isDismissal));

            count += unitCount;
        }

        UnitCount = count;
        UnitCountString = Helper.FormatNumberWithSeparator(UnitCount);

        // The content offset depends only on whether the total is above zero.
        ContentPosition = new Vector3(0, count > 0 ? -111 : -55, 0);

        // This covers an empty list as well as a list whose entries all have zero counts.
        if (count == 0)
            AddChild(new SimpleTextBlock(Language.CommandCenter_Dialog.NoForces, 20));

        LockUpdate(false);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        UpdateUnits();
    }
}
